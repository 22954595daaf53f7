/*
 * Offers a follow dialog in the game scene once more than 90 levels are completed, using a prefs
 * flag to remember that it was shown.
 */
using Pelvavik;
using UnityEngine;

public class FacebookFollowLogic : BaseMonoSingleton<FacebookFollowLogic>, IDiaplayDialog
{
    /// <summary>
	/// FaceBook关注
	/// </summary>
	public static string KEY_FACEBOOK_FOLLOW_SHOWN = "KEY_FACEBOOK_FOLLOW_SHOWN";
    
    public bool NeedShow()
    {
        int count = GameData.GetAllCompletedLevels();
        bool isShown = HPrefs.GetValue<bool>(KEY_FACEBOOK_FOLLOW_SHOWN);
        if (count > 90  && ! isShown && PelvavikSceneManager.IsGame())
        {
            return true;
        }
        return false;
    }

    public bool Show()
    {
	    // Set before pushing and not cleared here, so later NeedShow calls return false.
	    HPrefs.SetValue<bool>(KEY_FACEBOOK_FOLLOW_SHOWN, true);
		ContextManager.Instance.Push(new FaceboolFollowContext());
        return true;
    }
    
}
