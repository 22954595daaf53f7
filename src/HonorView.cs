/*
 * Runs the honor screen. On enter, init builds the honor strip (honor cells padded with spacers
 * and end bars) and one GameProgressInfo per configured game. It also sets the "exceeded players"
 * text, requests fresh ranking data, and jumps the strip so the current honor is centered. Pointer
 * callbacks from HonorScrollerView cancel any pending or running scroll, and releasing schedules
 * an animated scroll back after five seconds. OnExit cancels both and destroys the view.
 */
using Pelvavik;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class HonorView : BaseView
{
	public Sprite[] honorIcons;
	public Sprite[] honorGrayIcons;
	public Sprite[] honorFlags;
	public Sprite[] honorFlagsGray;
	public Image riseUpIcon;
	public Text honorDes;
	public GameObject gamesProgressInfoContent;
	public GameObject honorItemsContent;
	public GameObject gameProgressInfoPrefb;
	public GameObject honorItemPrefb;
	/// <summary>
	/// Extra strip cells: a blank and an end bar on each side, so honor i sits at strip position i
	/// + 2.
	/// </summary>
	private int EMPTY_HONOR_COUNT = 4;
	/// <summary>
	/// The scroll math assumes every strip cell is this wide, with spacing 0.
	/// </summary>
	private static float itemWidth = 240f;
	public HonorScrollerView honorScrollerView;
	public Sprite riseUp;
	public Sprite riseDown;
	public GameObject content;
	public GameObject viewPort;

	private static float spacing = 0f;
	
	private Timer scrollBackTimer;
	private Tweener scrollBackTweener;

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		init();
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		cancelScrollBackAnim ();
		Destroy(gameObject);
	}

	public void init() {
		int currentHonor = HonorManager.getCurrentHonor ();
		setHonorDes ();


		List<int> HonorLevels = HonorManager.getHonorLevels ();
		// Layout for 5 honors (9 cells): 0 blank, 1 left bar, 2 to 6 honors 0 to 4, 7 right bar, 8
		// blank.
		for (int i = 0; i < HonorLevels.Count + EMPTY_HONOR_COUNT; i++) {
			GameObject imgObject = GameObject.Instantiate (this.honorItemPrefb);
			imgObject.transform.SetParent (this.honorItemsContent.transform);
			imgObject.transform.localScale = Vector3.one;
			Vector3 pos = imgObject.transform.localPosition;
			imgObject.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);

			HonorItem honorItem = imgObject.GetComponent<HonorItem> ();
			if (i == 0 || i == HonorLevels.Count + EMPTY_HONOR_COUNT - 1) {
				honorItem.setEmpty ();
			} else if (i == 1){
			    	honorItem.setEndBar (true);
			} else if (i == HonorLevels.Count + 2) {
				honorItem.setEndBar (false);
			} else {
				honorItem.setHonorItem (this, i - 2, currentHonor);
			}
		}

		List<Pelvavik.ResponseGameInfo> gamesInfos = Pelvavik.GameConfig.GetGames();
		for (int i = 0; i < gamesInfos.Count; i++) {
			GameObject imgObject = GameObject.Instantiate (this.gameProgressInfoPrefb);
			imgObject.transform.SetParent (this.gamesProgressInfoContent.transform);
			imgObject.transform.localScale = Vector3.one;
			Vector3 pos = imgObject.transform.localPosition;
			imgObject.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);

			GameProgressInfo gameProgressInfo = imgObject.GetComponent<GameProgressInfo> ();
			// Only gameType is set here; GameProgressInfo reads it in its own Start, which runs
			// later.
			gameProgressInfo.gameType = gamesInfos [i].GameType.ToGameType();
		}

		HonorManager.getUserExceed (delegate(bool success) {
			// Unity's this != null test skips the update if the view was destroyed before the
			// request returned.
			if (success && this != null) {
				setHonorDes ();
			}
		});
		
		moveToIndex (currentHonor, false, null);
		
		honorScrollerView.pointerUpAction += onHonorProgressPointUp;
		honorScrollerView.pointerDownAction += onHonorProgressPointDown;
	}

	private void setHonorDes() {
		Utils.GetOrAddComponent<MultiText>(honorDes.transform).SetFormatText ("str_Exceeded90of", "<color=\"#FFEA00FF\">" +
			"<size=42>" + HonorManager.getPassedPlayers () +"%</size>" +
		"</color>");
		// The arrow compares against the value stored by the previous call, then stores the
		// current one, so each call shows the change since the last display.
		riseUpIcon.sprite = HonorManager.getPassedPlayers () >= HonorManager.getLastPassedPlayers () ? riseUp : riseDown;
		HonorManager.setLastPassedPlayers (HonorManager.getPassedPlayers ());
	}

	private void moveToIndex(int honorIndex, bool hasAnim, Action onFinish) {
		try {
			honorIndex += 2;
			List<int> HonorLevels = HonorManager.getHonorLevels ();

			float viewportWidth = ((RectTransform) viewPort.transform).rect.width;
			// Offset that puts the cell's center at the viewport center. Example: honor 3 is
			// position 5, and with a viewport of 720 this gives 5*240 + 120 - 360 = 960.
			float newNormalizedPosition = honorIndex * itemWidth + spacing * honorIndex + itemWidth / 2 - viewportWidth / 2;
			int total = HonorLevels.Count + EMPTY_HONOR_COUNT;
			float totalWidth = total * itemWidth + spacing * (total - 1);
			
			LogUtil.Log ("newNormalizedPosition" + newNormalizedPosition);
		    	LogUtil.Log ("totalWidth" + totalWidth);
			LogUtil.Log ("viewPortWidth" + viewportWidth);
			LogUtil.Log ("totalWidth - viewPortWidth: " + (totalWidth - viewportWidth));	
			
			// Clamp to the range 0 to totalWidth - viewportWidth. With 9 cells the total is 2160,
			// so a 720 viewport allows at most 1440.
			if (newNormalizedPosition > (totalWidth - viewportWidth)) {
				newNormalizedPosition = totalWidth - viewportWidth;
			}
			
			if (newNormalizedPosition < 0) {
				newNormalizedPosition = 0;
			}
			// Negated because the content moves left to reveal later cells.
			newNormalizedPosition = -newNormalizedPosition;
			
			float positionY = content.transform.localPosition.y;
			LogUtil.LogError("lastWatchedHonor: " + honorIndex + " positionY: " + positionY + " newNormalizedPosition: " + newNormalizedPosition);
	        if (hasAnim)
	        {
	            
		    // The tween drives only x and keeps the y captured before it starts. The handle is
		    // stored so cancelScrollBackAnim can kill it mid-flight.
		    scrollBackTweener = DOTween.To(() => content.transform.localPosition.x, x => content.transform.localPosition =  new Vector2(x, positionY), newNormalizedPosition, 1f).SetEase(Ease.InOutQuart).OnComplete(()=>{
			    if(onFinish != null)
			    {
				onFinish();
			    }
		    });
	        }
	        else
	        {
		    LogUtil.Log("1:" + content.transform.localPosition);
		    content.transform.localPosition = new Vector2(newNormalizedPosition, positionY);
		    LogUtil.Log("2:" + content.transform.localPosition);
		    if(onFinish != null) {
		        onFinish();
		    }
	        }
	        
		} catch(System.Exception e) {
			
		}
	}

	private void onHonorProgressPointUp() {
		cancelScrollBackAnim ();
		// Each release restarts the timer, so the strip returns to the current honor five seconds
		// after the last release unless it is pressed again.
		scrollBackTimer = Timer.Register (5f, () => {
			moveToIndex(HonorManager.getCurrentHonor(), true, null);
		});
	}
	
	private void onHonorProgressPointDown() {
		cancelScrollBackAnim ();
	}

	private void cancelScrollBackAnim() {
		if (scrollBackTimer != null) {
			scrollBackTimer.Cancel ();
		}
		
		if (scrollBackTweener != null) {
			scrollBackTweener.Kill ();
		}
	}

	public Sprite getHonorFlag(int honorIndex, bool got) {
		// Flags are shared by groups of three honors: honors 0 to 2 use flag 0, and honors 3 to 5
		// use flag 1.
		return got ? honorFlags [honorIndex / 3] : honorFlagsGray [honorIndex / 3];
	}

	public Sprite getHonorIcon(int honorIndex, bool got) {
		return got ? honorIcons [honorIndex] : honorGrayIcons [honorIndex];
	}
}
