/*
 * A single shared toast that shows each message for three seconds. showToast loads the prefab only
 * when no toast exists, and otherwise reuses the toast and replaces its text.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour {

    public Text messageText;
    public RectTransform rectTransform;
    private int showTimes;
    public static Toast toast;


    void Start()
    {

    }

	void Update () {
	
	}

    public void setMessage(string message) {
        showTimes++;
        messageText.text = message;
        // Rebuilds the layout immediately so the rect fits the new text in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        Invoke("hideMessage", 3);

    }

    /// <summary>
    /// Each message adds one to showTimes and each hide removes one, so the toast is destroyed 3 s
    /// after the latest message. For messages at 0 s and 1 s, the count goes 1, 2, then 1 at 3 s
    /// and 0 at 4 s.
    /// </summary>
    void hideMessage() {
        showTimes--;
        if (showTimes == 0) {
            toast = null;
            Destroy(gameObject);  
        }
    }




    public static void showToast(string message) {
        if (toast != null) {
            toast.setMessage(message);        
        } else {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Toast");
            GameObject go = Instantiate(prefab);
            toast = go.GetComponent<Toast>();
            toast.setMessage(message);
        }

    }


}
