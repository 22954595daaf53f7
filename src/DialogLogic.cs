/*
 * Holds an ordered list of dialog sources and, on request, shows the first one whose NeedShow is
 * true, so list order acts as priority; IsNeedShow runs the same scan without showing anything.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
using UnityEngine;

public class DialogLogic : BaseMonoSingleton<DialogLogic>
{

    private List<IDiaplayDialog> mDialogs;

    /// <summary>
    /// Replaces any earlier list; it has to run before Add, which otherwise finds mDialogs null.
    /// </summary>
    public void Initialize(params IDiaplayDialog[] dialogs)
    {
        mDialogs = new List<IDiaplayDialog>();
        foreach (var dialog in dialogs)
        {
            mDialogs.Add(dialog);
        }
    }

    public void Add(IDiaplayDialog priorityDialog)
    {
        mDialogs.Add(priorityDialog);
    }

    /// <summary>
    /// Only one dialog is shown per call, and Show's return value is ignored, so a Show that
    /// declines still ends the scan.
    /// </summary>
    public void DisplayDialog()
    {
        if (mDialogs == null || mDialogs.Count <= 0)
        {
            return;
        }
        for(int i = 0, count = mDialogs.Count; i < count; i++)
        {
            IDiaplayDialog item = mDialogs[i];
            if (item.NeedShow())
            {
                item.Show();
                return;
            }
        }
    }
    
    public bool IsNeedShow()
    {
        if (mDialogs == null || mDialogs.Count <= 0)
        {
            return false;
        }
        for(int i = 0, count = mDialogs.Count; i < count; i++)
        {
            IDiaplayDialog item = mDialogs[i];
            if (item.NeedShow())
            {
                return true;
            }
        }
            

        return false;
    }
}
