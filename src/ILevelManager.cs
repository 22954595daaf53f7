/// <summary>
/// Starts play at the given section and level numbers.
/// </summary>
public interface ILevelManager
{
    void playGame(int section, int level);
}
