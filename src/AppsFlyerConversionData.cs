/*
 * Holds conversion attribution fields as serializable strings and turns them into JSON through
 * JsonHelper when converted to text.
 */
using System;

[Serializable]
public class AppsFlyerConversionData{
    public string agency;
    public string media_source;
    public string is_first_launch;
    public string af_status;
    public string af_message;

    public override string ToString ()
    {
        return JsonHelper.SerializeObject(this);
    }
}
