/// <summary>
/// Identifies each mini-game by a fixed integer; UNKNOW is -1 and the others run from 0 to 13.
/// </summary>
public enum GameType
{
    UNKNOW = -1,
    FLOW = 0,
    TANGRAM = 1,
    PLUMBER = 2,
    ESCAPE = 3,
    UNROLLBALL = 4,
    BLOCKS = 5,
    FILL = 6,
    ONESTROKE = 7,
    NUMBERLINK = 8,
    SUDOKU = 9,
    DOTLINE = 10,
    KAMI = 11,
    BLENDOKU = 12,
    CHALLENGE = 13,
}
