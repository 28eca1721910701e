// Stand-in for the game's TaleWorlds.CampaignSystem assembly: only the members that the module and
// the game's part call.
using System;
using System.Collections;
using System.Collections.Generic;
using TaleWorlds.Core;

namespace TaleWorlds.CampaignSystem
{
    /// <summary>
    /// A campaign game. The newest one is current, and it starts with no settlements and no
    /// listeners, so one world does not leak into the next.
    /// </summary>
    public sealed class Campaign : GameType
    {
        public Campaign()
        {
            Current = this;
        }

        public static Campaign Current { get; private set; }

        internal List<Settlement> Settlements { get; } = new List<Settlement>();

        internal CampaignEvent AfterDailyTickEvent { get; } = new CampaignEvent();
    }

    /// <summary>
    /// The starter that a campaign hands to each sub-module; it holds the behaviours they add.
    /// </summary>
    public sealed class CampaignGameStarter : IGameStarter
    {
        private readonly List<CampaignBehaviorBase> behaviors = new List<CampaignBehaviorBase>();

        public IReadOnlyList<CampaignBehaviorBase> CampaignBehaviors => behaviors;

        public void AddBehavior(CampaignBehaviorBase campaignBehavior)
        {
            behaviors.Add(campaignBehavior);
        }
    }

    /// <summary>
    /// A behaviour that a campaign runs: it registers its listeners and saves its own state.
    /// </summary>
    public abstract class CampaignBehaviorBase
    {
        public abstract void RegisterEvents();

        public abstract void SyncData(IDataStore dataStore);
    }

    /// <summary>
    /// Where a behaviour saves its state; nothing here saves, so it has no members.
    /// </summary>
    public interface IDataStore
    {
    }

    /// <summary>
    /// The current campaign's events.
    /// </summary>
    public static class CampaignEvents
    {
        public static CampaignEvent AfterDailyTickEvent => Campaign.Current.AfterDailyTickEvent;
    }

    /// <summary>
    /// An event whose listeners are called in the order they were added.
    /// </summary>
    public sealed class CampaignEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        /// <summary>
        /// Adds a listener that is not saved with the game; the owner is not needed here.
        /// </summary>
        public void AddNonSerializedListener(object owner, Action action)
        {
            listeners.Add(action);
        }

        internal void Invoke()
        {
            foreach (Action listener in listeners)
            {
                listener();
            }
        }
    }

    /// <summary>
    /// A culture, known by its string id.
    /// </summary>
    public sealed class CultureObject
    {
        public CultureObject(string stringId)
        {
            StringId = stringId;
        }

        public string StringId { get; }

        /// <summary>
        /// The code whose name is the id, in any case; CultureCode.Other for any other id.
        /// </summary>
        public CultureCode GetCultureCode()
        {
            foreach (CultureCode code in Enum.GetValues(typeof(CultureCode)))
            {
                if (string.Equals(code.ToString(), StringId, StringComparison.OrdinalIgnoreCase))
                    return code;
            }
            return CultureCode.Other;
        }
    }

    /// <summary>
    /// A town, village or castle of the current campaign. Only a town has a Town.
    /// </summary>
    public sealed class Settlement
    {
        public Settlement(string stringId, CultureObject culture, bool isTown)
        {
            StringId = stringId;
            Culture = culture;
            Town = isTown ? new Town() : null;
        }

        /// <summary>
        /// The current campaign's settlements.
        /// </summary>
        public static List<Settlement> All => Campaign.Current.Settlements;

        public string StringId { get; }

        public CultureObject Culture { get; }

        public Town Town { get; }

        public bool IsTown => Town != null;
    }

    /// <summary>
    /// A town's part of its settlement, with the party that owns its goods.
    /// </summary>
    public sealed class Town
    {
        public Party Owner { get; } = new Party();
    }

    /// <summary>
    /// A party, with the roster of items that it holds.
    /// </summary>
    public sealed class Party
    {
        public ItemRoster ItemRoster { get; } = new ItemRoster();
    }

    /// <summary>
    /// Items and their amounts, one entry per item, in the order they first came.
    /// </summary>
    public sealed class ItemRoster : IEnumerable<KeyValuePair<ItemObject, int>>
    {
        private readonly List<KeyValuePair<ItemObject, int>> entries = new List<KeyValuePair<ItemObject, int>>();

        /// <summary>
        /// The index of the item's entry, or -1 when the roster has none.
        /// </summary>
        public int FindIndexOfItem(ItemObject item)
        {
            return entries.FindIndex(entry => entry.Key == item);
        }

        /// <summary>
        /// Adds the number to the item's amount, making its entry when there is none. A null item,
        /// from an id that was never registered, is not stored.
        /// </summary>
        public void AddToCounts(ItemObject item, int number)
        {
            if (item == null)
                return;
            int index = FindIndexOfItem(item);
            if (index == -1)
                entries.Add(new KeyValuePair<ItemObject, int>(item, number));
            else
                entries[index] = new KeyValuePair<ItemObject, int>(item, entries[index].Value + number);
        }

        public IEnumerator<KeyValuePair<ItemObject, int>> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
