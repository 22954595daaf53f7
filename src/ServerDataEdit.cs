/*
 * Lets a ServerData config be edited in the inspector and written back. Start reads the "pb_data"
 * config and deserializes it with protobuf. SaveServerData serializes it again and writes it to
 * PathHelper's PB data path.
 */
using UnityEngine;
using UnityEditor;

public class ServerDataEdit : MonoBehaviour
{
    [SerializeField]
    public ServerData serverData;
    private void Start()
    {
        var bytes = MonoSingleton<ResourceLoader>.Instance.LoadConfigFromResource("pb_data");
        if (bytes == null)
        {
            Debug.LogError("未找到文件");
            serverData = null;
            // Returning here skips adding the button listener, so saving is not possible without
            // data.
            return;
        }
        serverData = ProtobufHelper.DeserializeObject<ServerData>(bytes);
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(SaveServerData);
    }

    public void SaveServerData()
    {
        if (serverData == null)
        {
            return;
        }
        var bytes = ProtobufHelper.SerializeObject(serverData);
        FileHelper.WriteAllBytes(PathHelper.PB_RES_DATA_FILEPATH_WITHEXTENSION, bytes);
        Debug.LogError("已修改");
    }

}
