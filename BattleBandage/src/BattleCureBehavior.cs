/*
 * Hooks mission start during a campaign so that each mission with a scene gets its own new
 * BattleCureLogic. Also holds the static helpers that this logic uses to show on-screen messages.
 * No campaign data is saved, so the bandage state lives only inside each mission's logic instance.
 */
using System;

using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.DotNet;
using Color = TaleWorlds.Library.Color;


namespace BattleBandage
{
    /// <summary>
    /// 战斗包扎模块
    /// 
    /// 主要功能：
    /// 1. 战斗开始时，添加战斗包扎模块
    /// 
    /// </summary>
    public class BattleCureBehavior : CampaignBehaviorBase
    {

        public override void RegisterEvents()
        {
            // A non-serialized listener is not stored in saves. It is attached again each time
            // RegisterEvents runs.
            CampaignEvents.OnMissionStartedEvent.AddNonSerializedListener(this, new Action<IMission>(StartBattle));
        }

        public void StartBattle(IMission m)
        {
            // The check reads Mission.Current rather than the passed IMission. Missions without a
            // scene get no bandage logic.
            if (Mission.Current.Scene != null)
            {
                Mission.Current.AddMissionBehaviour(new BattleCureLogic());
            }
        }


        /// <summary>
        /// 同步数据，啥也不用干
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
        }



        public static void DisplayMessage(string msg)
        {
            // The raw string is wrapped in a TextObject and turned back into text before it goes
            // to the message log.
            InformationManager.DisplayMessage(new InformationMessage((new TextObject(msg)).ToString()));
        }

        /// <summary>
        /// 显示彩色文字
        /// </summary>
        public static void DisplayMessage(string msg, uint color)
        {
            InformationManager.DisplayMessage(new InformationMessage((new TextObject(msg)).ToString(), Color.ConvertStringToColor("#AE4A09FF")));
        }
    }
}
