/*
 * Sends error reports to a server, each combining a device id, platform code, app version, the
 * message and a block of device and build details gathered once by Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Pelvavik;

public class ReportError : Singleton<ReportError>
{

	private static string baseInfo = string.Empty;
	
	/// <summary>
	/// Stays true until Initialize sets it, which makes getUrl choose the test endpoint.
	/// </summary>
	private bool isTest = true;

	public void Initialize(bool _isTest)
	{
		this.isTest = _isTest;

		StringBuilder sb = new StringBuilder();
		sb.AppendLine(string.Format("version:{0}",Application.version));
		sb.AppendLine(string.Format("isTest:{0}",_isTest));
		sb.AppendLine(string.Format("isUpgrage:{0}--{1}->{2}",ClientVersion.isUpgrade,ClientVersion.fromVersion,ClientVersion.toVersion));
		sb.AppendLine("os Ver="+SystemInfo.operatingSystem);
		sb.AppendLine("Model="+SystemInfo.deviceModel);
		sb.AppendLine("Screen="+Screen.width+"x"+Screen.height);
		sb.AppendLine("Language="+Application.systemLanguage);

		baseInfo = sb.ToString();
	}

	private string getUrl()
	{
		return this.isTest ? "http://test.games.example/api/puzzlebox/exception": "http://www.games.example/api/puzzlebox/exception";
	}

	public static void Report(string msg)
	{
		string url = Singleton<ReportError>.Instance.getUrl();
		// The device id is lowercased, and the e field joins baseInfo with the message.
		Dictionary<string, string> form = new Dictionary<string, string>() {
			{"did", SystemInfo.deviceUniqueIdentifier.ToLower()},
			{"p", Application.platform == RuntimePlatform.IPhonePlayer ? "2" : "1"},
			{"v", Application.version},
			{"e", "baseInfo:" + baseInfo + " info:"+msg}
		};
		// Both outcomes are only logged through LogError, and nothing is retried.
		NetManager.PostForm(url, form,
			(string _url, byte[] _data) =>
			{
				LogUtil.LogError("report success " + msg);
			},
			(string _url, string _error) =>
			{
				LogUtil.LogError("report error "+_error);
			});
	}
}
