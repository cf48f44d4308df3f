// Stand-in for the game's API, written from the modules' calls: the module, mission and agent
// types, with only the members that the modules use.
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        /// <summary>
        /// Protected internal so that the stand-in game can call it; modules override it as
        /// protected.
        /// </summary>
        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
        }

        public virtual void OnCampaignStart(Game game, object starterObject)
        {
        }
    }

    public class Agent
    {
        public float Health;
        public float HealthLimit;

        public bool IsActive()
        {
            return Health > 0;
        }
    }

    public struct Blow
    {
        public int InflictedDamage;
    }

    public struct AttackCollisionData
    {
    }

    public enum MissionBehaviourType
    {
        Other
    }

    public abstract class MissionLogic
    {
        public Mission Mission { get; internal set; }

        public abstract MissionBehaviourType BehaviourType { get; }

        public virtual void AfterStart()
        {
        }

        public virtual void OnMissionTick(float dt)
        {
        }

        public virtual void OnRegisterBlow(Agent attacker, Agent victim, GameEntity realHitEntity, Blow b, ref AttackCollisionData collisionData)
        {
        }
    }

    public class Mission : IMission
    {
        internal readonly List<MissionLogic> Behaviours = new List<MissionLogic>();
        internal float Time;

        internal Mission(Scene scene, Agent mainAgent)
        {
            Scene = scene;
            MainAgent = mainAgent;
        }

        public static Mission Current { get; internal set; }

        public Scene Scene { get; }

        public Agent MainAgent { get; }

        public InputContext InputManager { get; } = new InputContext();

        public void AddMissionBehaviour(MissionLogic missionBehaviour)
        {
            missionBehaviour.Mission = this;
            Behaviours.Add(missionBehaviour);
        }
    }

    public static class MBCommon
    {
        internal static float TickTime;

        public enum TimeType
        {
            Mission,
            Tick
        }

        /// <summary>
        /// The current mission's clock or the game's tick clock, in seconds.
        /// </summary>
        public static float GetTime(TimeType timeType)
        {
            return timeType == TimeType.Mission ? Mission.Current.Time : TickTime;
        }
    }
}
