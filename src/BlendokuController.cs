using System;
using UnityEngine;

/// <summary>
/// Controller of the Blendoku scene. A section file holds one level per line; on Start the level
/// LevelManager points at is loaded.
/// </summary>
public class BlendokuController : MonoBehaviour
{
    public static BlendokuController Instance;

    private Blendoku.LevelData mLevelData;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadLevel(LevelManager.currentSection, LevelManager.currentLevel, false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void LoadLevel(int section, int level, bool reload)
    {
        string text = Pelvavik.GameConfig.GetSectionStr(GameType.BLENDOKU, section);
        string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        if (level < 0 || level >= lines.Length)
        {
            LogUtil.LogError(string.Format("BlendokuController: level {0}-{1} not found (reload:{2})", section, level, reload));
            return;
        }
        mLevelData = Blendoku.LevelData.ParseData(lines[level]);
    }
}
