/*
 * Central constants and lookup tables for the UI: scene and sorting-layer names, time thresholds,
 * link getters, and color and icon tables keyed by game type, reward id and section name. Colors
 * are built once from hex strings through ColorUtil in the static initializers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Blendoku;

public class LocalGlobalSetting
{

    public const string SCENE_HOME = "Home";
    public const string SCENE_LAUNCHER = "GameLauncher";
    public const string SCENE_LOADING = "Loading";
    /// <summary>
    /// Sorting layer name that CanvasLayer and ParticleLayer assign to their renderers.
    /// </summary>
    public const string LAYER_FORWARD_UI = "ForwardUI";
    public const string DIALOG_UI = "DialogUI";


    /// <summary>
    /// Kept as a double, unlike the two int thresholds below.
    /// </summary>
    public const double HALF_OFF_OVERTIME = 3600;
    /// <summary>
    /// Both thresholds are compared with counters that GamePlayTimeLogic raises once per timer
    /// tick, so 900 means 900 ticks.
    /// </summary>
    public const int DISCOUNT_INTERVAL_TIME = 15 * 60; // 15分钟
    public const int RATEUS_INTERVAL_TIME = 15 * 60;  // 15分钟

    /// <summary>
    /// These getters return fixed strings; GamePlayTimeLogic.DoRateUs opens RATEUS_URL.
    /// </summary>
    public static string RATEUS_URL
    {
        get
        {
            return "https://play.google.com/store/apps/details?id=com.example.puzzlegame";
        }
    }

    public static string SHARE_URL
    {
        get {
            return "http://www.games.example/to/puzzlebox";
        }
    }

    public static string FACEBOOK_URL {
        get {
            return "https://www.facebook.com/example-page";
        }
    }

    /// <summary>
    /// Any index at or past the 13 entries falls back to the first color, e.g. index 13 gives
    /// GameItemColor[0] while index 4 gives the fifth; a negative index is passed to the list
    /// unchanged.
    /// </summary>
    public static Color GetGameItemColor(int index)
    {
        return GameItemColor.Count <= index  ? GameItemColor[0] : GameItemColor[index];
    }

    /// <summary>
    /// Each entry pairs a lowercase name, a color and a second string; KAMI and CHALLENGE share the
    /// same color string, and a GameType without an entry makes the dictionary indexer throw.
    /// </summary>
    public static readonly Dictionary<GameType,GameTypeVewData> UIGameInfo = new Dictionary<GameType, GameTypeVewData>() {
        {GameType.FLOW, new GameTypeVewData("connect",ColorUtil.HexToColor("55c052ff"),"katong-connect")},
        {GameType.TANGRAM, new GameTypeVewData("tangram",ColorUtil.HexToColor("e6477fff"),"katong-tangram")},
        {GameType.PLUMBER, new GameTypeVewData("plumber",ColorUtil.HexToColor("ec8349ff"),"katong-plumber")},
        {GameType.ESCAPE, new GameTypeVewData("escape",ColorUtil.HexToColor("1eb4d4ff"),"katong-escape")},
        {GameType.UNROLLBALL, new GameTypeVewData("rolling-ball",ColorUtil.HexToColor("dd58ccff"),"katong-rolling-ball")},
        {GameType.BLOCKS, new GameTypeVewData("blocks",ColorUtil.HexToColor("f2b512ff"),"katong-blocks")},
        {GameType.ONESTROKE, new GameTypeVewData("onestroke",ColorUtil.HexToColor("a24ed2ff"),"katong-onestroke")},
        {GameType.FILL, new GameTypeVewData("fill",ColorUtil.HexToColor("f165a0ff"),"katong-fill")},
        {GameType.NUMBERLINK, new GameTypeVewData("number-link",ColorUtil.HexToColor("646fdfff"),"katong-number-link")},
        {GameType.BLENDOKU, new GameTypeVewData("huedoku",ColorUtil.HexToColor("99c835ff"),"katong-huedoku")},
        {GameType.DOTLINE, new GameTypeVewData("waveline",ColorUtil.HexToColor("27b491ff"),"katong-waveline")},
        {GameType.SUDOKU, new GameTypeVewData("sudoku",ColorUtil.HexToColor("725dcbff"),"katong-sudoku")},
        {GameType.KAMI, new GameTypeVewData("kami",ColorUtil.HexToColor("4194dbff"),"katong-kami")},
        {GameType.CHALLENGE,new GameTypeVewData("challenge",ColorUtil.HexToColor("4194dbff"),"katong-challenge")}
    };

    /// <summary>
    /// Thirteen colors, reachable from outside only by position through GetGameItemColor, since the
    /// list is private.
    /// </summary>
    private static readonly List<Color> GameItemColor = new List<Color>()
    {
        ColorUtil.HexToColor("e6477fff"),
        ColorUtil.HexToColor("ec8349ff"),
        ColorUtil.HexToColor("f2b512ff"),
        ColorUtil.HexToColor("99c835ff"),
        ColorUtil.HexToColor("55c052ff"),
        ColorUtil.HexToColor("f165a0ff"),
        ColorUtil.HexToColor("dd58ccff"),
        ColorUtil.HexToColor("a24ed2ff"),
        ColorUtil.HexToColor("725dcbff"),
        ColorUtil.HexToColor("646fdfff"),
        ColorUtil.HexToColor("4194dbff"),
        ColorUtil.HexToColor("1eb4d4ff"),
        ColorUtil.HexToColor("27b491ff")
    };

    /// <summary>
    /// Small reward icon names keyed by reward id: coin0 to coin3, halfOff, oneMore and xp.
    /// </summary>
    public static readonly Dictionary<string,string> UIRewardsIco = new Dictionary<string, string>()
    {
        {"coin0" , "gift-coins-1"},
        {"coin1" , "gift-coins-2"},
        {"coin2" , "gift-coins-3"},
        {"coin3" , "commodity3"},
        {"halfOff" , "gift-free50"},
        {"oneMore" , "gift-palyagain-coins"},
        {"xp" , "gift-xp"}
    };

    /// <summary>
    /// Has no coin3 key, so only six of the seven small-icon ids resolve here.
    /// </summary>
    public static readonly Dictionary<string, string> UIRewardsBigIco = new Dictionary<string, string>()
    {
        {"coin0" , "gift-big-coins-1"},
        {"coin1" , "gift-big-coins-2"},
        {"coin2" , "gift-big-coins-3"},
        {"halfOff" , "gift-big-free50"},
        {"oneMore" , "gift-big-palyagain-coins"},
        {"xp" , "gift-big-xp"}
    };
    
    /// <summary>
    /// Each key is a tier name, a space and an index from 0 to 2, for five tiers and fifteen
    /// entries in all.
    /// </summary>
    public static readonly Dictionary<string,Color> sectionItemColor = new Dictionary<string, Color>(){
        {"NOVICE 0", ColorUtil.HexToColor("99c835ff")},
        {"NOVICE 1", ColorUtil.HexToColor("55c052ff")},
        {"NOVICE 2", ColorUtil.HexToColor("27b491ff")},
        {"REGULAR 0", ColorUtil.HexToColor("1eb4d4ff")},
        {"REGULAR 1", ColorUtil.HexToColor("4194dbff")},
        {"REGULAR 2", ColorUtil.HexToColor("2b7cd8ff")},
        {"ADVANCED 0", ColorUtil.HexToColor("f2b512ff")},
        {"ADVANCED 1", ColorUtil.HexToColor("f6921dff")},
        {"ADVANCED 2", ColorUtil.HexToColor("ec7534ff")},
        {"EXPERT 0", ColorUtil.HexToColor("f165a0ff")},
        {"EXPERT 1", ColorUtil.HexToColor("dd58ccff")},
        {"EXPERT 2", ColorUtil.HexToColor("e6477fff")},
        {"MASTER 0", ColorUtil.HexToColor("a24ed2ff")},
        {"MASTER 1", ColorUtil.HexToColor("725dcbff")},
        {"MASTER 2", ColorUtil.HexToColor("646fdfff")},
    };
   
}
