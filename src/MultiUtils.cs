using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised strings, read from Resources/Languages/&lt;code&gt;.json, a flat {"key": "text"} object.
/// A language without a file uses English; English is loaded on first use if no language was
/// chosen yet. A missing key gives an empty string.
/// </summary>
public static class MultiUtils
{
    private static Dictionary<string, string> sStrings;

    public static string GetString(string key)
    {
        if (sStrings == null)
        {
            Load(enLanguage.en);
        }
        string text;
        if (!sStrings.TryGetValue(key, out text))
        {
            LogUtil.LogWarning("no string for key " + key);
            return string.Empty;
        }
        return text;
    }

    public static void Load(enLanguage language)
    {
        TextAsset asset = Resources.Load<TextAsset>("Languages/" + language);
        if (asset == null)
        {
            asset = Resources.Load<TextAsset>("Languages/" + enLanguage.en);
        }
        sStrings = JsonHelper.DeserializeObject<Dictionary<string, string>>(asset.text);
    }
}
