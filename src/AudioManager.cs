/// <summary>
/// Sound effects. Nothing is played here; each request is logged.
/// </summary>
public static class AudioManager
{
    public static void PlayOneShot(eAudioId audioId, bool checkSwitch = true)
    {
        LogUtil.Log("[Audio] " + audioId);
    }
}
