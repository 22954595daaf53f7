/*
 * Converts objects to and from protobuf-net byte arrays through a memory stream; ServerConfig uses
 * DeserializeObject to read the pb_data settings.
 */
using System.IO;
using ProtoBuf;

public static class ProtobufHelper
{
    public static byte[] SerializeObject<T>(T value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, value);
            return stream.ToArray();
        }
    }

    public static T DeserializeObject<T>(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return Serializer.Deserialize<T>(stream);
        }
    }
}
