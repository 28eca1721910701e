// Stand-in for the game's TaleWorlds.Core assembly: only the members that the module and the
// game's part call.

namespace TaleWorlds.Core
{
    /// <summary>
    /// The kind of game being started; the module only asks whether it is a Campaign.
    /// </summary>
    public class GameType
    {
    }

    /// <summary>
    /// A started game and its type.
    /// </summary>
    public sealed class Game
    {
        public Game(GameType gameType)
        {
            GameType = gameType;
        }

        public GameType GameType { get; }
    }

    /// <summary>
    /// What a game hands to each sub-module when it starts, so that the sub-module can add to it.
    /// </summary>
    public interface IGameStarter
    {
    }

    /// <summary>
    /// An item type, known to the object manager by its string id.
    /// </summary>
    public sealed class ItemObject
    {
        public ItemObject(string stringId)
        {
            StringId = stringId;
        }

        public string StringId { get; }
    }

    /// <summary>
    /// The six main cultures, and one value for every other culture.
    /// </summary>
    public enum CultureCode
    {
        Aserai,
        Battania,
        Empire,
        Khuzait,
        Sturgia,
        Vlandia,
        Other
    }
}
