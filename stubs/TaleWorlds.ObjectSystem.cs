// Stand-in for the game's TaleWorlds.ObjectSystem assembly: only the members that the module and
// the game's part call.
using System.Collections.Generic;
using TaleWorlds.Core;

namespace TaleWorlds.ObjectSystem
{
    /// <summary>
    /// The one registry of game objects, looked up by string id.
    /// </summary>
    public sealed class MBObjectManager
    {
        public static MBObjectManager Instance { get; } = new MBObjectManager();

        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        /// <summary>
        /// Registers the item under its id, replacing whatever stood under that id before.
        /// </summary>
        public void RegisterObject(ItemObject item)
        {
            objects[item.StringId] = item;
        }

        /// <summary>
        /// The object registered under the id, or null when there is none of that type.
        /// </summary>
        public T GetObject<T>(string stringId) where T : class
        {
            object found;
            return objects.TryGetValue(stringId, out found) ? found as T : null;
        }
    }
}
