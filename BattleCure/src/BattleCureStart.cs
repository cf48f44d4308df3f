/*
 * Entry point of the module: when a campaign game starts, it registers the behaviour that puts the
 * healing logic into every mission.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace BattleCure
{
    public class BattleCureStart : MBSubModuleBase
    {
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);
            // Only campaign game starters receive the behaviour, so other game types run without
            // bandages.
            if (gameStarterObject is CampaignGameStarter campaignGameStarter)
            {
                campaignGameStarter.AddBehavior(new BattleCureBehavior());
            }
        }

        public override void OnCampaignStart(Game game, object starterObject)
        {
            base.OnCampaignStart(game, starterObject);
            if (game.GameType is Campaign campaign)
            {
                SandBoxManager sandBoxManager = campaign.SandBoxManager;
            }
        }
    }
}
