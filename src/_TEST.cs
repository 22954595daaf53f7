/*
 * On start, loads the "pb_game" config and, when it is not empty, deserializes it into the
 * inspector-visible ResponseGames field.
 */
using Newtonsoft.Json;
using UnityEngine;
using Pelvavik;

public class _TEST : MonoBehaviour
{
    [SerializeField]
    ResponseGames games;
    private void Start()
    {
        var code = MonoSingleton<ResourceLoader>.Instance.LoadConfig("pb_game");
        if (code != null && code.Length > 0)
        {
            games = ProtobufHelper.DeserializeObject<ResponseGames>(code);
        }
    }
}
