using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only works on a root GameObject. Called in Start, so it takes effect once Start runs.
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
	
	
}
