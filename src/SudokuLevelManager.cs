/// <summary>
/// Starts sudoku levels by loading or reloading the SudokuGame scene.
/// </summary>
public class SudokuLevelManager : SceneLevelManager
{
    public SudokuLevelManager() : base("SudokuGame")
    {
    }
}
