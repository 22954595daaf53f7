using System;
using System.Collections.Generic;
using System.IO;
using Pelvavik;
using UnityEngine;

/// <summary>
/// Names of the section files bundled in Resources/leveldata, one per line in the resource
/// "innersectionfiles"; these are never downloaded.
/// </summary>
public class InnerSectionFileList
{
    private const string RES_NAME = "innersectionfiles";
    public static readonly string EDITRO_RES_FULL_NAME = Path.Combine(PathHelper.RES_ROOT, RES_NAME + PathHelper.RES_FILE_EXTENSION);

    private readonly List<string> mFiles = new List<string>();

    public InnerSectionFileList Initialize()
    {
        TextAsset asset = Resources.Load<TextAsset>(RES_NAME);
        if (asset)
        {
            mFiles.AddRange(asset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return this;
    }

    public bool ExitsFile(string fileName)
    {
        return mFiles.Contains(fileName);
    }

    /// <summary>
    /// Editor only: lists the config's section files now present in Resources/leveldata.
    /// </summary>
    public void Save(ResponseGames config)
    {
        mFiles.Clear();
        foreach (ResponseGameInfo game in config.games)
        {
            foreach (ResponseSection section in game.Sections)
            {
                string name = PathHelper.GetFileNameFromUrl(section.Url);
                if (!mFiles.Contains(name) && File.Exists(PathHelper.GetResFullNameFromUrl(section.Url)))
                {
                    mFiles.Add(name);
                }
            }
        }
        FileHelper.WriteAllText(EDITRO_RES_FULL_NAME, string.Join("\n", mFiles.ToArray()));
    }
}
