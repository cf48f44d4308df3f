/*
 * Listens for missions starting during a campaign and attaches a BattleCureLogic to each one whose
 * scene is set, so the bandage healing runs in battles. It also provides static helpers that post
 * text to the on-screen message log.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameComponents;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Core;
using System;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.MapEvents;

namespace BattleCure
{
    public class BattleCureBehavior : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            // The non-serialized listener is added again by each RegisterEvents call instead of
            // being stored in save data.
            CampaignEvents.OnMissionStartedEvent.AddNonSerializedListener(this, new Action<IMission>(StartBattle));
        }

        public void StartBattle(IMission m)
        {
            // Checks Mission.Current rather than the passed mission; a mission without a scene
            // gets no healing logic.
            if (Mission.Current.Scene != null)
            {
                Mission.Current.AddMissionBehaviour(new BattleCureLogic());
            }
        }

        /// <summary>
        /// Nothing is saved, because the bandage count lives only in the per-mission logic.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
        }

        public static void DisplayMessage(string msg)
        {
            InformationManager.DisplayMessage(new InformationMessage(new TextObject(msg, null).ToString()));
        }

        public static void DisplayMessage(string msg, uint color)
        {
            InformationManager.DisplayMessage(new InformationMessage(new TextObject(msg, null).ToString(), Color.ConvertStringToColor("#AE4A09FF")));
        }
    }
}
