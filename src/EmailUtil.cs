/*
 * Opens the device mail client through a mailto link whose subject holds the app version and a
 * platform label. It also builds a default body that lists device details for support.
 */
using UnityEngine;
using System;
using System.Text;

public class EmailUtil 
{
    public static void ContactUs(string content)
    {
        string supportEmail = "pb_support@puzzlebox.example";
        string platform = string.Empty;
        // The platform label is always Android here, whatever device runs the code.
        platform = "Android";

        string Subject = "PuzzleBox V" + Application.version + " " + platform;

        SendEmail(supportEmail, Subject, content);
    }

    public static void SendEmail(string email, string subject, string body)
    {
        subject = MyEscapeURL(subject);
        body = MyEscapeURL(body);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    static string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mail clients can show literally, so they become
        // %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static string getDefalutContent()
    {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("--------------------------");

            sb.AppendLine("Please don't delete the important info below!");

            sb.AppendLine("Version=" + Application.version + " native=13");
            sb.AppendLine("UDID=" + SystemInfo.deviceUniqueIdentifier);
            sb.AppendLine("os Ver=" + SystemInfo.operatingSystem);
            sb.AppendLine("Model=" + SystemInfo.deviceModel);
            // Only whole hours of the UTC offset are kept: +8 gives "GMT+0800(CST)", -5 gives
            // "GMT-0500(CST)", and half-hour zones lose their minutes; the bracketed label is
            // fixed.
            int dtOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            string dtoffsetstr = string.Empty;
            if (dtOffset > 0)
            {
                dtoffsetstr = "+";
            }
            string timezonestr = "GMT" + dtoffsetstr + dtOffset.ToString("00") + "00(CST)";
            sb.AppendLine("TimeZone=" + timezonestr);
            sb.AppendLine("Screen=" + Screen.width + "x" + Screen.height);
            sb.AppendLine("Language=" + Application.systemLanguage);

        return sb.ToString();
    }



}
