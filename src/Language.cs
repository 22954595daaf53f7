/*
 * Language is one keyed entry with its string and font name. Languages keeps the list of entries
 * and looks them up by linear scan.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

//Languages.json中的一条
public class Language
{
    public string Key;
    public string Str;
    public string FontName;

    public override string ToString()
    {
        return string.Format("{0}-{1}-{2}", Key, Str, FontName);
    }
}

//Language的列表
public class Languages
{
	public List<Language> languages = new List<Language>();

	public override string ToString ()
	{
		StringBuilder builder = new StringBuilder ();
		foreach (var item in languages) {
			builder.AppendLine (item.ToString());
		}

		builder.AppendLine ("===========fonts==============");
		foreach (var item in GetFontNames())
		{
			builder.AppendLine (item);
		}
		return builder.ToString ();
	}

	/// <summary>
	/// Returns the first entry whose Key matches, or null when none does. Entries with a duplicate
	/// key after the first are never returned.
	/// </summary>
	public Language GetLanguage(string key)
	{
		foreach (var item in languages)
		{
			if(item.Key == key)
			{
			     return item;
			}
		}
		return null;
	}

	//得到Languages对象中的所有字体资源名称
	public List<string> GetFontNames()
	{
		// Collects distinct font names in first-seen order; a null FontName is kept once, like any
		// other value.
		List<string> fonts = new List<string>();

		foreach (var item in languages)
		{
			if (!fonts.Contains(item.FontName))
			{
				fonts.Add(item.FontName);
			}
		}
		return fonts;
	}
}
