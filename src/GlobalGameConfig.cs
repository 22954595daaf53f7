/*
 * Editor-made configuration assets: launcher switches and limits, plus a per-game-type list of
 * icons and on/off flags. GlobalGameConfig serves that list through a filtered copy that is
 * re-checked on every read, and the copy shows the CHALLENGE entry only to players at level 5 or
 * above. GlobalGameController is a singleton wrapper over one GlobalGameConfig and needs
 * Initialize before any other call.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 游戏的一些静态数据
/// </summary>


[CreateAssetMenu( menuName = "Tools/GameLauncherConfig")]
public class GameLauncherConfig : ScriptableObject
{
    /// <summary>
    /// 游戏配置（最顶层）
    /// </summary>
    [SerializeField, Header("客户端游戏开关，很重要，必须检查")] public GlobalGameConfig globalGameConfig;
    [SerializeField, Header("Manager 日志开关")]
    public bool useLog = true;

    /// <summary>
    /// 开发模式下 弹窗引导 都不会出现
    /// </summary>
    public bool devMode = true;

    [SerializeField, Header("True 测试服")] public bool isTest = true;
    [SerializeField, Header( "渠道版本 Ac/Official")] public enGameChannel gameChannel = enGameChannel.Official;


    /// <summary>
    /// Range bounds the inspector values: timeout 1 to 20, parallel downloads 3 to 20, and download
    /// error retries 3 to 15.
    /// </summary>
    [SerializeField, Header("Http TimeOut"), Range(1, 20)]
    public int httpTimeOut = 3;
    [SerializeField, Header("同时下载数量"), Range(3, 20)] 
    public int maxDownloads = 3;
    [SerializeField, Header("下载错误重试次数"), Range(3, 15)]
    public int maxErrorDownloads = 3;
}

#region 数据结构




/// <summary>
/// 游戏玩法配置
/// </summary>

[Serializable]
public class GameTypeConfig
{
    [SerializeField] public GameType gameType;
    [SerializeField] public Sprite icon;
    [SerializeField] public Sprite ktIcon;
    /// <summary>
    /// isOn feeds IsValid and also decides whether the CHALLENGE entry is kept in the filtered
    /// list.
    /// </summary>
    [SerializeField] public bool isOn;
}

#endregion


[CreateAssetMenu(menuName = "Tools/GlobalGameConfig")]
public class GlobalGameConfig : ScriptableObject
{
    [SerializeField] private SkeletonDataAsset spineIcons;

    [SerializeField] private List<GameTypeConfig> gameTypeConfigs;

    private List<GameTypeConfig> gameTypeConfigsHandled;

    private List<GameTypeConfig> GameTypeConfigs
    {
        get
        {
            lock (gameTypeConfigs)
            {
                // Rebuild from the serialized list when the copy is missing, empty or longer than
                // the source; otherwise the earlier copy is adjusted in place.
                if (gameTypeConfigsHandled == null || gameTypeConfigsHandled.Count <= 0 ||
                    gameTypeConfigsHandled.Count > gameTypeConfigs.Count)
                {
                    gameTypeConfigsHandled = new List<GameTypeConfig>(gameTypeConfigs);
                }

                // A CHALLENGE entry must exist in the serialized list, since its fields are read
                // below without a null check.
                var challengeConfig = gameTypeConfigs.Find(c => c.gameType == GameType.CHALLENGE);
                var handledChallengeConfig = gameTypeConfigsHandled.Find(s => s.gameType == challengeConfig.gameType);

                // Example: source [A, CHALLENGE, B] at level 3 yields [A, B]; once level reaches
                // 5, CHALLENGE is reinserted at its source index 1, giving [A, CHALLENGE, B].
                if (GameData.GetPlayerData().Level >= 5 && handledChallengeConfig == null && challengeConfig.isOn)
                {
                    gameTypeConfigsHandled.Insert(gameTypeConfigs.IndexOf(challengeConfig), challengeConfig);
                }

                // Removal also runs when challenge is switched off; Remove(null) leaves the list
                // unchanged if the entry is already absent.
                if ((GameData.GetPlayerData().Level < 5 && handledChallengeConfig != null) || !challengeConfig.isOn)
                {
                    gameTypeConfigsHandled.Remove(handledChallengeConfig);
                }
            }
            return gameTypeConfigsHandled;
        }
    }

    /// <summary>
    /// Indices address the filtered list, so positions after a hidden CHALLENGE entry shift down by
    /// one.
    /// </summary>
    public GameTypeConfig this[int i]
    {
        get { return GameTypeConfigs[i]; }
    }

    public int Count
    {
        get { return GameTypeConfigs.Count; }
    }

    public bool IsValid(GameType gameType)
    {
        foreach (var item in GameTypeConfigs)
        {
            if (item.gameType == gameType && item.isOn)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Searches the filtered list, so a hidden CHALLENGE yields null and both icon getters return
    /// null for it.
    /// </summary>
    private GameTypeConfig getGameTypeConfig(GameType gameType)
    {
        foreach (var item in GameTypeConfigs)
        {
            if (item.gameType == gameType)
            {
                return item;
            }
        }

        return null;
    }

    public Sprite GetGameIcon(GameType gameType)
    {
        var gameTypeConfig = getGameTypeConfig(gameType);
        if (gameTypeConfig != null)
        {
            return gameTypeConfig.icon;
        }

        return null;
    }

    public Sprite GetGameKtIcon(GameType gameType)
    {
        var gameTypeConfig = getGameTypeConfig(gameType);
        if (gameTypeConfig != null)
        {
            return gameTypeConfig.ktIcon;
        }

        return null;
    }

    public SkeletonDataAsset GetGameSpineIcon()
    {
        return spineIcons;
    }
}

public class GlobalGameController : Singleton<GlobalGameController>
{
    private GlobalGameConfig mGlobalGameConfig;

    public void Initialize(GlobalGameConfig globalGameConfig)
    {
        this.mGlobalGameConfig = globalGameConfig;
    }

    /// <summary>
    /// Static, so it goes through Instance and reads the config stored by Initialize.
    /// </summary>
    public static bool IsValid(GameType gameType)
    {
        return Instance.mGlobalGameConfig.IsValid(gameType);
    }

    public Sprite GetGameIcon(GameType gameType)
    {
        return mGlobalGameConfig.GetGameIcon(gameType);
    }

    public Sprite GetGameKtIcon(GameType gameType)
    {
        return mGlobalGameConfig.GetGameKtIcon(gameType);
    }

    public SkeletonDataAsset GetGameSpineIcon(GameType gameType, bool isKT, out string animationName)
    {
        // Builds e.g. "animation_challenge_1" for CHALLENGE with isKT true, and
        // "animation_challenge_2" otherwise.
        animationName = "animation_";
        animationName = animationName + gameType.ToString().ToLower() + "_";
        animationName = isKT ? animationName + "1" : animationName + "2";

        // The one shared skeleton asset is returned only when it exists and contains that
        // animation; otherwise null, though animationName is still set.
        SkeletonDataAsset data = mGlobalGameConfig.GetGameSpineIcon();
        if (data == null)
        {
            return null;
        }

        if (data.GetSkeletonData(true).FindAnimation(animationName) == null)
        {
            return null;
        }

        return mGlobalGameConfig.GetGameSpineIcon();
    }
}
