/// <summary>
/// Core game actions for a level data type L: undo, hint, load a level and reset.
/// </summary>
public interface IGame<L>
{
    //删除上一步
    void Undo();
    //提示
    void ShowGameHint();
    void SetLevelData(L level);
    void ResetGame();
}
