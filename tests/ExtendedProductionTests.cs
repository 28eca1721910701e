using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using Xunit;

namespace ExtendedProduction.Tests
{
    /// <summary>
    /// Runs the module as the game joins it: loaded through SubModule.xml, started by the
    /// stand-in's game start and fed days. The tests share one class so that they never use
    /// Campaign.Current at the same time.
    /// </summary>
    public class ExtendedProductionTests
    {
        // A few ids from the Aserai list, the Battania list and the shared list.
        private static readonly string[] AseraiItems = { "aserai_lord_helmet_a", "desert_lamellar", "nomad_bow" };
        private static readonly string[] BattaniaItems = { "battanian_crowned_helmet", "northern_javelin_2_t3" };
        private static readonly string[] SharedItems = { "ridged_2hsword_t4", "noble_bow", "crossbow_g" };

        /// <summary>
        /// The sub-modules that the module's SubModule.xml names.
        /// </summary>
        private static List<MBSubModuleBase> LoadModule()
        {
            return GameHost.LoadSubModules(Path.Combine(AppContext.BaseDirectory, "SubModule.xml"));
        }

        /// <summary>
        /// The town owner's roster as "id=amount", sorted.
        /// </summary>
        private static List<string> Stock(Settlement town)
        {
            return town.Town.Owner.ItemRoster.Select(entry => entry.Key.StringId + "=" + entry.Value).OrderBy(line => line, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The ids as "id=1", sorted.
        /// </summary>
        private static List<string> OneOfEach(IEnumerable<string> itemIds)
        {
            return itemIds.Select(id => id + "=1").OrderBy(line => line, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void GameStartAddsOneBehaviourToCampaignsOnly()
        {
            CampaignBehaviorBase behavior = Assert.Single(GameHost.StartGame(new Campaign(), LoadModule()).CampaignBehaviors);
            Assert.Equal("ExtendedProduction.ExtendedProductionBaseBehavior", behavior.GetType().FullName);

            Assert.Empty(GameHost.StartGame(new GameType(), LoadModule()).CampaignBehaviors);
        }

        [Fact]
        public void DailyProductionAddsOneOfEachListedItemToTownsOnly()
        {
            foreach (string id in AseraiItems.Concat(BattaniaItems).Concat(SharedItems))
            {
                MBObjectManager.Instance.RegisterObject(new ItemObject(id));
            }
            Campaign campaign = new Campaign();
            Settlement aseraiTown = new Settlement("town_aserai", new CultureObject("aserai"), true);
            Settlement otherTown = new Settlement("town_other", new CultureObject("looters"), true);
            Settlement village = new Settlement("village_aserai", new CultureObject("aserai"), false);
            Settlement stockedTown = new Settlement("town_stocked", new CultureObject("looters"), true);
            stockedTown.Town.Owner.ItemRoster.AddToCounts(MBObjectManager.Instance.GetObject<ItemObject>("noble_bow"), 3);
            Settlement.All.AddRange(new[] { aseraiTown, otherTown, village, stockedTown });

            GameHost.StartGame(campaign, LoadModule());
            for (int day = 0; day < 200; day++)
            {
                GameHost.RunDay();
            }

            Assert.Equal(OneOfEach(AseraiItems.Concat(SharedItems)), Stock(aseraiTown));
            Assert.Equal(OneOfEach(SharedItems), Stock(otherTown));
            Assert.Equal(OneOfEach(SharedItems).Select(line => line == "noble_bow=1" ? "noble_bow=3" : line), Stock(stockedTown));
        }
    }
}
