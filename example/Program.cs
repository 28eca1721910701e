// Plays the game's part and no more: registers items, makes a small world, loads the module from
// SubModule.xml as the game does, starts a campaign and runs days. It is not part of the module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace ExtendedProduction.Example
{
    /// <summary>
    /// Runs the module for a number of days and prints what each settlement's roster holds.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DAYS ITEM_LIST_FILE (one item id a line)");
                return 1;
            }
            int days = int.Parse(args[0]);
            foreach (string line in File.ReadAllLines(args[1]))
            {
                if (line.Trim().Length > 0)
                    MBObjectManager.Instance.RegisterObject(new ItemObject(line.Trim()));
            }

            // A town of each of the six cultures and of one other, a village and a castle.
            Campaign campaign = new Campaign();
            foreach (string culture in new[] { "aserai", "battania", "empire", "khuzait", "sturgia", "vlandia", "looters" })
            {
                Settlement.All.Add(new Settlement("town_" + culture, new CultureObject(culture), true));
            }
            Settlement.All.Add(new Settlement("village_empire", new CultureObject("empire"), false));
            Settlement.All.Add(new Settlement("castle_vlandia", new CultureObject("vlandia"), false));

            GameHost.StartGame(campaign, GameHost.LoadSubModules(Path.Combine(AppContext.BaseDirectory, "SubModule.xml")));
            for (int day = 0; day < days; day++)
            {
                GameHost.RunDay();
            }

            foreach (Settlement settlement in Settlement.All)
            {
                // Only a town has a roster to show.
                IEnumerable<string> stock = settlement.IsTown ? settlement.Town.Owner.ItemRoster.Select(entry => entry.Key.StringId + " x" + entry.Value) : Enumerable.Empty<string>();
                Console.WriteLine(settlement.StringId + ": " + string.Join(", ", stock));
            }
            return 0;
        }
    }
}
