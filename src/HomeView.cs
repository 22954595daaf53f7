/*
 * Holds home-screen data and row cleanup. One class records icon names and a background color per
 * game type. The home context loads the game list from config when it is constructed. A part of
 * HomeView collects and destroys the rows under its group container.
 */
using UnityEngine;
using Pelvavik;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

//页面的数据，如果游戏类型描述\背景颜色\背景图片\进入页面\其他需要配置的东西
public class GameTypeVewData
{
    public string IcoName;

    public string KtIcoName;
    public Color BgColor;

    public GameTypeVewData(string icoName, Color color,string ktIcoName)
    {
        this.IcoName = icoName;
        this.BgColor = color;
        this.KtIcoName = ktIcoName;
    }
}
public class HomeContext : BaseContext
{
    public List<ResponseGameInfo> gameInfos;

    public HomeContext() : base(UIType.HomeView)
    {
        // gameInfos reflects the config at the moment the context is created.
        InitGameInfo();
    }

    private void InitGameInfo()
    {
       gameInfos =  GameConfig.GetGames();
    }
}

/// <summary>
/// The rows under group, in list order; ClearCaches removes them so the next OnEnter rebuilds them.
/// </summary>
public partial class HomeView
{
    private List<GameObject> mCaches
    {
        get
        {
            // A new list is built on each read, so ClearCaches can destroy rows while iterating
            // this copy rather than the live child list.
            List<GameObject> rows = new List<GameObject>();
            foreach (Transform row in group.transform)
            {
                rows.Add(row.gameObject);
            }
            return rows;
        }
    }

    private void ClearCaches()
    {
        foreach (GameObject row in mCaches)
        {
            // Detaching removes the row from group at once, whereas Destroy takes effect only at
            // the end of the frame.
            row.transform.SetParent(null);
            Destroy(row);
        }
    }
}
