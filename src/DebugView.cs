using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay of test builds: shows the server and mode the build runs with and opens the test info
/// dialog.
/// </summary>
public class DebugView : MonoBehaviour
{
    [SerializeField] private Text txtMode;

    private bool mIsTest;
    private bool mDevMode;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void SetTestServer(bool isTest)
    {
        mIsTest = isTest;
        Refresh();
    }

    public void SetDevMode(bool devMode)
    {
        mDevMode = devMode;
        Refresh();
    }

    private void Refresh()
    {
        if (txtMode)
        {
            txtMode.text = (mIsTest ? "Test server" : "Official server") + (mDevMode ? " | dev mode" : string.Empty);
        }
    }

    public void OnTestInfoClicked()
    {
        Singleton<ContextManager>.Instance.Push(new TestInfoContext());
    }
}
