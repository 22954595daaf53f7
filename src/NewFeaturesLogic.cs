/*
 * Shows the new-features dialog once per app version when GameData lists new games, marking it
 * shown in prefs under a key that ends with the version.
 */
using Pelvavik;
using UnityEngine;

public  class NewFeaturesLogic : BaseMonoSingleton<NewFeaturesLogic>,IDiaplayDialog
{
    private static readonly string PREFS_NEWFEATURES_KEY = "IS_SHOW_NEWFEATURES_";

    public bool NeedShow()
    {
        bool isShown = HPrefs.GetValue<bool>(GetKey(), false);
	    if (GameData.Instance.NewGame != null && GameData.Instance.NewGame.Length > 0 && !isShown)
	    {
		    return true;
	    }
        return false;
    }

    public bool Show()
    {
	    ContextManager.Instance.Push(new NewFeaturesContext());
	    HPrefs.SetValue<bool>(GetKey(), true);
	    // Also sets GameData's delay-dialog flag to true after pushing.
	    GameData.SetDelayDialogDisplay(true);

	    return true;
    }

    private string GetKey()
    {
	    return NewFeaturesLogic.PREFS_NEWFEATURES_KEY + Application.version;
    }
}
