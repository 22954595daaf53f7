/*
 * Gives this install a lasting A/B group: a saved value is returned as is; otherwise the editor
 * always gets "A" and builds draw A or B evenly, then save it.
 */
using UnityEngine;

public class AbGroup
{
    const string PreKey = "AbGROUP";

    const int DrawRange = 10000000;

    public static string GetGroup()                                  
    {
        if (HPrefs.HasKey(PreKey))
        {
            return HPrefs.GetValue<string>(PreKey);
        }
        var result = UnityEngine.Application.isEditor ? "A" : UnityEngine.Random.Range(0, DrawRange) < (DrawRange * 0.5F) ? "A" : "B";
        HPrefs.SetValue(PreKey, result);
        return result;
    }

}
