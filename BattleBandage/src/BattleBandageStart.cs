/*
 * Adds the battle bandage campaign behavior when a game starts. Only campaign games add it: for
 * any other starter the `as` cast yields null and nothing is added.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.MountAndBlade;


namespace BattleBandage
{
    public class BattleBandageStart : MBSubModuleBase
    {
        protected override void OnGameStart(TaleWorlds.Core.Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);

            CampaignGameStarter campaignGameStarter = gameStarterObject as CampaignGameStarter;
            if (campaignGameStarter != null)
            {
                campaignGameStarter.AddBehavior(new BattleCureBehavior());
            }
        }
    }
}
