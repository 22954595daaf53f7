/*
 * Fills one game's progress card on the honor screen with its icon, localized title, fully
 * completed sections over total sections, completed levels over total levels with a fill bar, and
 * one cup per section. init runs once from Start, so gameType must already be set by then;
 * HonorView assigns it right after instantiating the prefab. Section completion comes from
 * GetAllCompletedSectionIndexs, which compares each stored section's completed-level count with
 * that section's configured level count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameProgressInfo : MonoBehaviour
{
	public GameType gameType;
	public Image gameIcon;
	public Image progressImage;
	public Text gameTitle;
	public Text sectionDes;
	public Text levelProgressDes;
	public GameObject sectionsCupContent;
	public Sprite[] gameIcons;
	public GameObject sectionCupItemPrefb;

	void Start ()
	{
		init();
	}

	void Update ()
	{

	}

	private void init() {
		int sectionCount = Pelvavik.GameConfig.GetSections(gameType).Count;
		List<int> honorLevels = GetAllCompletedSectionIndexs(gameType);

		this.gameIcon.sprite = this.GetSprite(LocalGlobalSetting.UIGameInfo.TryGet(gameType)?.IcoName);
		this.gameTitle.text = Pelvavik.GameConfig.GetLocalDisplayName(this.gameType);
		this.sectionDes.text = honorLevels.Count + " / " + sectionCount;
		int allCompletedLevelsCount = GameData.GetAllCompletedLevelsCount(gameType);
		int levelsCount = Pelvavik.GameConfig.GetLevelsCount(gameType);
		this.levelProgressDes.text = GameData.GetAllCompletedLevelsCount(this.gameType) + "/" + Pelvavik.GameConfig.GetLevelsCount(this.gameType);
		// Float division: 30 completed of 120 levels gives a fill of 0.25. A level count of 0
		// produces NaN or infinity rather than an exception.
		this.progressImage.fillAmount = (float) allCompletedLevelsCount / ((float) levelsCount);
		for (int i = 0; i < sectionCount; i++) {
			GameObject imgObject = GameObject.Instantiate (this.sectionCupItemPrefb);
			imgObject.transform.SetParent (this.sectionsCupContent.transform);
			imgObject.transform.localScale = Vector3.one;
			Vector3 pos = imgObject.transform.localPosition;
			imgObject.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);

			SectionCupItem cupItem = imgObject.GetComponent<SectionCupItem> ();
			// Cups are lit by position, not by which sections are done. With 2 of 5 sections
			// complete, the first two cups light up whichever sections those were.
			cupItem.setCup ((i < honorLevels.Count) ? true : false);
		}
	}

	/// <summary>
	/// Linear scan by sprite name. It returns null when nothing matches, which includes a null name
	/// passed when the game has no UI info entry.
	/// </summary>
	public Sprite GetSprite(string spriteName) {
		foreach (Sprite sprite in this.gameIcons)
		{
		        if (sprite.name == spriteName)
		        {
		                return sprite;
		        }
		}
		return null;
	}

	/// <summary>
	/// Goes through every stored progress record for this game type and collects the list positions
	/// of sections whose completed-level count equals the configured count for that section id.
	/// Sections missing from config are skipped. Positions are per record, so several records can
	/// repeat an index; init uses only the Count.
	/// </summary>
	private static List<int> GetAllCompletedSectionIndexs(GameType gameType) {
		List<int> result = new List<int> ();
		List<GameSectionsData> gameLevelSectionDataList = GameData.Instance.mGameLevelData.mLevelProgress.FindAll(s => s.eGameType == gameType);
		foreach (GameSectionsData gameLevelSectionData in gameLevelSectionDataList) {
			
			for (int i = 0; i < gameLevelSectionData.gameSections.Count; i++)
			{
			        GameSectionData sectionData = gameLevelSectionData.gameSections[i];
			        var sectionConfig = Pelvavik.GameConfig.GetSection(gameType, sectionData.Id);
			        if (sectionConfig != null && sectionData.GetCompletedLevelCount() == Pelvavik.GameConfig.GetLevelsCount(gameType, sectionData.Id))
			        {
			                result.Add(i);
			        }
			}
		}
		return result;
	}
}
