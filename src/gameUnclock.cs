using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Player level at which each game unlocks. Video games (LocalData.OnlyVideoUnlockGames) unlock by
/// watching videos instead.
/// </summary>
[Serializable]
[ProtoContract]
public class gameUnclock
{
    [ProtoMember(1)]
    public Dictionary<string, int> levels = new Dictionary<string, int>();

    public List<string> GetLessEqualLevelGames(int level)
    {
        List<string> games = new List<string>();
        foreach (var pair in levels)
        {
            if (pair.Value <= level)
            {
                games.Add(pair.Key);
            }
        }
        return games;
    }

    public static bool IsVideoGame(GameType gameType)
    {
        return LocalData.Instance.OnlyVideoUnlockGames.Exists(s => s.gameType == gameType);
    }
}
