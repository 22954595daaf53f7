/*
 * Renders one cell of the horizontal honor strip built by HonorView: a level cell, an end bar or a
 * blank spacer. setHonorItem labels the cell with its honor's level and picks a colored or gray
 * flag and icon depending on whether that honor is reached. The current honor is highlighted at
 * full scale with its own panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HonorItem : MonoBehaviour
{
	public Image flagIcon;
	public Image honorIcon;
	public Text levelDes;
	public Text currentLevelText;
	public GameObject normalPanel;
	public GameObject barLeftPanel;
	public GameObject barRightPanel;
	public GameObject currentLevelPanel;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// index is an honor index into getHonorLevels; HonorView passes the strip position minus two.
	/// Honors below the current one are colored and scaled to 0.8, honors above it are gray and
	/// scaled to 0.8, and the current honor is full size with the current-level panel shown.
	/// </summary>
	public void setHonorItem(HonorView honorView, int index, int currentHonorIndex) {
		List<int> levels = HonorManager.getHonorLevels ();
		levelDes.text = "LV." + levels [index];
		currentLevelText.text = "LV." + levels [index];
		if (currentHonorIndex == index) {
			flagIcon.transform.localScale = Vector3.one;
			levelDes.enabled = false;
			currentLevelPanel.SetActive (true);
			flagIcon.sprite = honorView.getHonorFlag (index, true);
			honorIcon.sprite = honorView.getHonorIcon (index, true);
		} else if (currentHonorIndex < index) {
			flagIcon.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			flagIcon.sprite = honorView.getHonorFlag (index, false);
			honorIcon.sprite = honorView.getHonorIcon (index, false);
			levelDes.enabled = true;
			currentLevelPanel.SetActive (false);
		} else if (currentHonorIndex > index) {
			flagIcon.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			flagIcon.sprite = honorView.getHonorFlag (index, true);
			honorIcon.sprite = honorView.getHonorIcon (index, true);
			levelDes.enabled = true;
			currentLevelPanel.SetActive (false);
		} else {
			flagIcon.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			levelDes.enabled = true;
		}
	}

	/// <summary>
	/// Hides the normal content and shows one end cap. The other cap's active state is left as it
	/// was.
	/// </summary>
	public void setEndBar(bool isLeftBar) {
		normalPanel.SetActive (false);
		if (isLeftBar) {
			barLeftPanel.SetActive (true);
		} else {
			barRightPanel.SetActive (true);
		}
	}

	public void setEmpty() {
		normalPanel.SetActive (false);
		barLeftPanel.SetActive (false);
		barRightPanel.SetActive (false);
	}
}
