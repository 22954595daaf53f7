/// <summary>
/// Local notifications; this build schedules none on the device. Initialize reports the player's
/// notification setting.
/// </summary>
public class LocalNotificationManager : MonoSingleton<LocalNotificationManager>
{
    public void Initialize()
    {
        bool on = HPrefs.GetValue<bool>(HPrefs.KEY_NOTIFICATION_SWITCH, true);
        PbAnalytics.LogAppEvent(enFirebase.setup_notification_state, "state", on ? "on" : "off");
    }
}
