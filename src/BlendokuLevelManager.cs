/*
 * Starts a level. If the game scene is already active, the controller loads the section and level
 * directly. Otherwise only the scene load is requested, without passing the section or level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlendokuLevelManager : ILevelManager {
	private string gameName = "BlendokuGame";
	public void playGame(int section, int level) {
		if (SceneManager.GetActiveScene().name == gameName) {
			BlendokuController.Instance.LoadLevel(section, level, true);
		} else {
			PelvavikSceneManager.LoadSceneAsync(gameName);
		}
	}
}
