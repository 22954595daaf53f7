/*
 * Lists the supported language codes and maps between each short code string and its enum value.
 * The static constructor fills the map once, on first use. Format then searches the map linearly
 * by value and returns the matching key.
 */
using System.Collections.Generic;
public enum enLanguage
{
    system, id, de, en, es, fr, pt, ru, tr, zh, zf
}

#region 语言缩写映射
internal class M_enLanguage
{
    public static Dictionary<string, enLanguage> languageMap;
    static M_enLanguage()
    {
        languageMap = new Dictionary<string, enLanguage>();
        languageMap.Add("system", enLanguage.system);
        languageMap.Add("id", enLanguage.id);
        languageMap.Add("de", enLanguage.de);
        languageMap.Add("en", enLanguage.en);
        languageMap.Add("es", enLanguage.es);
        languageMap.Add("fr", enLanguage.fr);
        languageMap.Add("pt", enLanguage.pt);
        languageMap.Add("ru", enLanguage.ru);
        languageMap.Add("tr", enLanguage.tr);
        languageMap.Add("zh", enLanguage.zh);
        languageMap.Add("zf", enLanguage.zf);
    }

    public static string Format(enLanguage language)
    {
        foreach (KeyValuePair<string, enLanguage> pair in languageMap)
        {
            if (pair.Value == language)
            {
                return pair.Key;
            }
        }
        // Reached only for an enum value cast from outside the declared members, because every
        // declared member is mapped above.
        return "system";
    }
}
#endregion
