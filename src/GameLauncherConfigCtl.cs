/*
 * Exposes a serialized launcher config through a static Instance that survives scene loads.
 */
using UnityEngine;

public class GameLauncherConfigCtl : MonoBehaviour
{
	[SerializeField]
	public GameLauncherConfig gameLauncherConfig;

	public static GameLauncherConfigCtl Instance;

	void Awake(){
		Instance = this;
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
}
