/*
 * Drives the honor badge button on the home and game pages. Each enable re-runs init, which resets
 * the visuals and plays or stops the "newFeature" animator state depending on a stored clicked
 * flag. It then shows either the last-seen honor (game view) or the current honor, which it
 * records as last seen. showHonorChangedAnimIfNeed starts the particle and then the change
 * animation when last and current differ. animOnHonorChange commits the current honor as seen,
 * swaps the sprite and plays a sound, and animOnHonorChangeFinish resets the visuals while leaving
 * the particle alone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Pelvavik;

public class HonorButton : MonoBehaviour
{
	public Sprite[] honorIcons;

	public Image knifeLight;
	public Image lightBg;
	public Image honor;
	public GameObject honorBtn;
	public GameObject honorChangeParticle;
	private Sequence newFeatureSequence;
	public Animator honorChangedAnimator;
	public bool isGameView;

	void Awake()
	{
	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnEnable()
	{
		init();
	}

	void OnDisable()
	{
		resetUI(true);
	}

	/// <summary>
	/// Passing false keeps the change particle active; animOnHonorChangeFinish uses this.
	/// </summary>
	private void resetUI(bool resetParticle) {
		lightBg.enabled = false;
		lightBg.transform.localScale = Vector3.one;
		honorBtn.transform.localScale = Vector3.one;
		honorBtn.transform.rotation = Quaternion.identity;
		knifeLight.enabled = false;
		if (resetParticle) {
			honorChangeParticle.SetActive(false);
		}
	}

	private void init() {
		resetUI (true);
		if (HPrefs.GetValue<bool>("KEY_HONOR_CLICKED", false)) {
			killNewFeatureAnim ();
		} else {
			showNewFeatureAnim ();
		}
		
		if (isGameView) {
			int lastHonor = HonorManager.getLastHonor ();
			// The game view shows the previously seen honor and leaves it unrecorded, so a later
			// showHonorChangedAnimIfNeed can still find last and current differing. The home view
			// records the current honor immediately.
			honor.sprite = honorIcons [lastHonor];
		} else {
			int currentHonor = HonorManager.getCurrentHonor ();
			honor.sprite = honorIcons [currentHonor];
			HonorManager.setLastHonor (currentHonor);
		}
	}

	public void showHonorChangedAnimIfNeed() {
		int lastHonor = HonorManager.getLastHonor();
		int currentHonor = HonorManager.getCurrentHonor();
		honor.sprite = honorIcons[lastHonor];

		if (lastHonor != currentHonor) {
			honorChangeParticle.SetActive(true);
			// The animator state starts one second after the particle. Any exception from Play is
			// swallowed.
			Timer.Register(1f, () => {
				try {
					honorChangedAnimator.Play("honorChange"); 
				} catch (System.Exception ex) {
				}
			});
		}
	}
	
	public void animOnHonorChange() {
		try {
			int currentHonor = HonorManager.getCurrentHonor();
			// Once recorded here, later init and showHonorChangedAnimIfNeed calls treat this honor
			// as already seen.
			HonorManager.setLastHonor(currentHonor);
			honor.sprite = honorIcons[currentHonor];
			AudioManager.PlayOneShot(eAudioId.honor_up);
	        } catch (System.Exception ex){
		
	        }
	}

	public void animOnHonorChangeFinish() {

		   try {
			resetUI(false);
		   } catch (System.Exception ex){
		
		   }		
	}

	private void showNewFeatureAnim()
	{
		honorChangedAnimator.Play("newFeature"); 
	}

	public void updateUI(HUIEvent huiEvent)
	{
		init ();
	}
	
	public void onHonorClicked()
	{
		PbAnalytics.LogAppEvent (enFirebase.honor_click, "from", isGameView ? "gamepage" : "homepage");
		// The flag persists, so every later init stops the new-feature animation instead of
		// playing it.
		HPrefs.SetValue<bool> ("KEY_HONOR_CLICKED", true);
		killNewFeatureAnim ();
		HonorContext context = new HonorContext ();
                Singleton<ContextManager>.Instance.Push (context);
	}

	private void killNewFeatureAnim()
	{
		// Switching the animator to "New State" is what stops the new-feature animation.
		honorChangedAnimator.Play ("New State");
	}
}
