/*
 * Loads the scene named in sceneName whenever the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class BtnGoToScene : MonoBehaviour {

	public string sceneName;

	// Use this for initialization
	void Start () {
		var button = this.GetComponent<Button>();
		// Without a Button on this object, no click is wired.
		if (button != null)
		{
			button.onClick.AddListener(()=>{
				SceneManager.LoadScene(sceneName);
			});
		}
	}
}
