// Stand-in for the game's TaleWorlds.MountAndBlade assembly: only the members that the module and
// the game's part call. GameHost is the game's part itself: what the game does to load and run a
// module, which the tests and the example need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace TaleWorlds.MountAndBlade
{
    /// <summary>
    /// The base of every module's entry point; only the game calls its hooks.
    /// </summary>
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
        }
    }

    /// <summary>
    /// The game's part: loads sub-modules from a SubModule.xml, starts a game with them and runs
    /// its days.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Creates each SubModule entry's SubModuleClassType from its DLLName, loaded from beside
        /// the running program.
        /// </summary>
        public static List<MBSubModuleBase> LoadSubModules(string subModuleXmlPath)
        {
            List<MBSubModuleBase> subModules = new List<MBSubModuleBase>();
            foreach (XElement entry in XDocument.Load(subModuleXmlPath).Root.Element("SubModules").Elements("SubModule"))
            {
                string dllName = entry.Element("DLLName").Attribute("value").Value;
                string classType = entry.Element("SubModuleClassType").Attribute("value").Value;
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, dllName));
                subModules.Add((MBSubModuleBase)Activator.CreateInstance(assembly.GetType(classType, true)));
            }
            return subModules;
        }

        /// <summary>
        /// Creates the game, hands each sub-module a starter, then registers the events of each
        /// behaviour that the starter holds.
        /// </summary>
        public static CampaignGameStarter StartGame(GameType gameType, IEnumerable<MBSubModuleBase> subModules)
        {
            Game game = new Game(gameType);
            CampaignGameStarter starter = new CampaignGameStarter();
            foreach (MBSubModuleBase subModule in subModules)
            {
                subModule.OnGameStart(game, starter);
            }
            foreach (CampaignBehaviorBase behavior in starter.CampaignBehaviors)
            {
                behavior.RegisterEvents();
            }
            return starter;
        }

        /// <summary>
        /// Ends one in-game day of the current campaign.
        /// </summary>
        public static void RunDay()
        {
            Campaign.Current.AfterDailyTickEvent.Invoke();
        }
    }
}
