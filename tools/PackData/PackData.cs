using System.IO;
using Pelvavik;

/// <summary>
/// Packs the readable config sources in src/Data into the files the game loads from src/Resources:
/// pb_game.bytes (ResponseGames), pb_data.bytes (ServerData) and configversion.bytes (their
/// versions as "game|server"). Run: dotnet run --project tools/PackData [repo root]
/// </summary>
public static class PackData
{
    public static void Main(string[] args)
    {
        string root = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(root, "src", "Game.csproj")))
        {
            root = Path.GetDirectoryName(root);
        }
        string data = Path.Combine(root, "src", "Data");
        string res = Path.Combine(root, "src", "Resources");

        ResponseGames games = JsonHelper.DeserializeObject<ResponseGames>(File.ReadAllText(Path.Combine(data, "pb_game.json")));
        ServerData server = JsonHelper.DeserializeObject<ServerData>(File.ReadAllText(Path.Combine(data, "pb_data.json")));
        File.WriteAllBytes(Path.Combine(res, "pb_game.bytes"), ProtobufHelper.SerializeObject(games));
        File.WriteAllBytes(Path.Combine(res, "pb_data.bytes"), ProtobufHelper.SerializeObject(server));
        File.WriteAllText(Path.Combine(res, "configversion.bytes"), games.Version + "|" + server.version);
        System.Console.WriteLine("Packed {0} games (version {1}) and server data (version {2}) into {3}", games.games.Count, games.Version, server.version, res);
    }
}
