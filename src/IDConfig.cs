/*
 * ScriptableObject base for the ID configs, holding an appsFlyer_key and an app package.
 */
using System;
using UnityEngine;

[Serializable]
public class IDConfig : ScriptableObject
{
	public string appsFlyer_key;
	public string app_package;
}
