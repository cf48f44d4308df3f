// Stand-in for the game's API, written from the modules' calls: the campaign types, with only
// the members that the modules use.
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem.SandBox;
using TaleWorlds.Core;

namespace TaleWorlds.CampaignSystem
{
    public class Campaign : GameType
    {
        public SandBoxManager SandBoxManager { get; } = new SandBoxManager();
    }

    public class CampaignGameStarter : IGameStarter
    {
        internal readonly List<CampaignBehaviorBase> Behaviors = new List<CampaignBehaviorBase>();

        public void AddBehavior(CampaignBehaviorBase campaignBehavior)
        {
            Behaviors.Add(campaignBehavior);
        }
    }

    public interface IDataStore
    {
    }

    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();

        public abstract void SyncData(IDataStore dataStore);
    }

    public class MbEvent<T>
    {
        internal readonly List<Action<T>> Listeners = new List<Action<T>>();

        public void AddNonSerializedListener(object owner, Action<T> action)
        {
            Listeners.Add(action);
        }

        internal void Invoke(T argument)
        {
            foreach (Action<T> listener in Listeners)
            {
                listener(argument);
            }
        }
    }

    public static class CampaignEvents
    {
        public static MbEvent<IMission> OnMissionStartedEvent { get; } = new MbEvent<IMission>();
    }
}

namespace TaleWorlds.CampaignSystem.SandBox
{
    public class SandBoxManager
    {
    }
}

namespace TaleWorlds.CampaignSystem.GameComponents
{
    /// <summary>
    /// Only lets the modules' using of this namespace compile.
    /// </summary>
    internal class NamespaceMarker
    {
    }
}

namespace TaleWorlds.CampaignSystem.MapEvents
{
    /// <summary>
    /// Only lets the modules' using of this namespace compile.
    /// </summary>
    internal class NamespaceMarker
    {
    }
}
