/*
 * Integer codes for game modes, read from the first field of LevelData text.
 */
namespace Blendoku
{
    public class GameType
    {
        public static int GAME_TYPE_DEFAULT = 0;
        public static int GAME_TYPE_CLONE = 1;
        public static int GAME_TYPE_UNORDER = 2;
        public static int GAME_TYPE_CHAOS = 3;
        public static int GAME_TYPE_TRAP = 4;
    }
}
