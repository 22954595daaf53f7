using Newtonsoft.Json;

/// <summary>
/// Newtonsoft.Json with the settings the saves need: classes with only a private parameterless
/// constructor can be read, and objects a constructor already made are filled in, not replaced.
/// </summary>
public static class JsonHelper
{
    private static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
    {
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ObjectCreationHandling = ObjectCreationHandling.Auto
    };

    public static string SerializeObject(object value)
    {
        return JsonConvert.SerializeObject(value, sSettings);
    }

    public static T DeserializeObject<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, sSettings);
    }
}
