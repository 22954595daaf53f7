/*
 * DotLine settings for the right mouse button action and for the game mode.
 */
namespace DotLine
{
    public enum MouseROption
    {
        AddLine,
        DeleteDot,
        DeleteLine
    }

    public enum GameMode
    {
        Classic,
        Mirror,
        Puzzle
    }
}
