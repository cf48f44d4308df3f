// Plays the game's part for the stand-in API: starts a game for a module, starts a battle,
// ticks it and registers blows, as the game would.
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;

namespace TaleWorlds.MountAndBlade
{
    public static class StandInGame
    {
        /// <summary>
        /// Starts a new game for the module: a campaign, or another game type with a starter that
        /// is not a campaign starter.
        /// </summary>
        public static void StartGame(MBSubModuleBase module, bool campaign = true)
        {
            CampaignEvents.OnMissionStartedEvent.Listeners.Clear();
            if (!campaign)
            {
                module.OnGameStart(new Game(new GameType()), new OtherGameStarter());
                return;
            }
            Game game = new Game(new Campaign());
            CampaignGameStarter starter = new CampaignGameStarter();
            module.OnGameStart(game, starter);
            foreach (CampaignBehaviorBase behavior in starter.Behaviors)
            {
                behavior.RegisterEvents();
            }
            module.OnCampaignStart(game, starter);
        }

        /// <summary>
        /// Starts a battle whose main agent, the player, is at 100 health of 100.
        /// </summary>
        public static Mission StartMission(bool withScene = true)
        {
            Mission mission = new Mission(withScene ? new Scene() : null, new Agent { Health = 100, HealthLimit = 100 });
            Mission.Current = mission;
            CampaignEvents.OnMissionStartedEvent.Invoke(mission);
            foreach (MissionLogic behaviour in mission.Behaviours)
            {
                behaviour.AfterStart();
            }
            return mission;
        }

        /// <summary>
        /// Advances both clocks by dt and ticks the mission, with the key held for this tick only.
        /// </summary>
        public static void Tick(float dt, InputKey? pressedKey = null)
        {
            Mission mission = Mission.Current;
            mission.Time += dt;
            MBCommon.TickTime += dt;
            mission.InputManager.PressedKey = pressedKey;
            foreach (MissionLogic behaviour in mission.Behaviours)
            {
                behaviour.OnMissionTick(dt);
            }
            mission.InputManager.PressedKey = null;
        }

        /// <summary>
        /// The victim loses the damage in health, then the blow is registered.
        /// </summary>
        public static void Hit(Agent victim, int damage)
        {
            victim.Health -= damage;
            AttackCollisionData collisionData = new AttackCollisionData();
            foreach (MissionLogic behaviour in Mission.Current.Behaviours)
            {
                behaviour.OnRegisterBlow(null, victim, null, new Blow { InflictedDamage = damage }, ref collisionData);
            }
        }

        private class OtherGameStarter : IGameStarter
        {
        }
    }
}
