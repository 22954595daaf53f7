/*
 * Lists the screens and dialogs as shared UIType instances, each pairing a resource path with
 * canvas and cutout settings. The static fields are built once, in declaration order, when the
 * class is first used. Each field passes only the settings it overrides, and the constructor fills
 * in the rest with defaults and derives Name from the last path segment. Equals is not overridden,
 * so two UIType values match only when they are the same instance, and a new UIType built with an
 * existing path does not equal the field.
 */
using UnityEngine.UI;

namespace Pelvavik
{
    public class UIType
    {
        /// <summary>
        /// Entries with no optional arguments each get a fresh default CanvansConfig and
        /// CutoutConfig of their own; LauncherView's Name is LauncherView.
        /// </summary>
        public static readonly UIType LauncherView = new UIType("View/LauncherView");

        public static readonly UIType HomeView = new UIType("View/HomeView");

        /// <summary>
        /// Passing only _cutoutConfig by name keeps the default canvas config, while the BLACK
        /// cutout object is shared with every other entry that passes it.
        /// </summary>
        public static readonly UIType LevelSelectView = new UIType("View/LevelSelectView", _cutoutConfig: CutoutConfig.BLACK_CUTOUTCONFIG);

        public static readonly UIType SectionSelectView = new UIType("View/SectionSelectView", _cutoutConfig: CutoutConfig.BLACK_CUTOUTCONFIG);

        public static readonly UIType LoadingView = new UIType("View/LoadingView");

        public static readonly UIType SettingView = new UIType("View/SettingView", _cutoutConfig: CutoutConfig.BLACK_CUTOUTCONFIG);

        public static readonly UIType TestInfoView = new UIType("View/Dialogs/TestInfoView", _cutoutConfig: CutoutConfig.BLACK_CUTOUTCONFIG);

        public static readonly UIType ShopView = new UIType("View/ShopView", _cutoutConfig: CutoutConfig.SHOP_CUTOUTCONFIG);

        public static readonly UIType MissionView = new UIType("View/MissionView");

        /// <summary>
        /// HonorView is the only entry given a DisplayName, and the others keep the empty default;
        /// the text is fetched once, during static initialization, so it stays whatever GetString
        /// returned at that moment.
        /// </summary>
        public static readonly UIType HonorView = new UIType("View/HonorView", MultiUtils.GetString("str_Honor"));

        /// <summary>
        /// Entries that pass a CanvansConfig constant share that one object and get their own
        /// default cutout config, so any change to the shared object affects every entry
        /// referencing it.
        /// </summary>
        public static readonly UIType MissionPropAnimView = new UIType("View/MissionPropAnimView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType GameView = new UIType("View/GameView", _canvansConfig: CanvansConfig.NORMAL_CANVANS_CONFIG);

        public static readonly UIType LevelSettleMentView = new UIType("View/LevelSettleMentView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType LevelSettleMentForChallengeView = new UIType("View/LevelSettleMentForChallengeView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType PlayerLevelView = new UIType("View/Dialogs/PlayerLevelView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UserSuggestionView = new UIType("View/Dialogs/UserSuggestionView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType FreeHintView = new UIType("View/Dialogs/FreeHintView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType CompensationCoinView = new UIType("View/Dialogs/CompensationCoinView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType CompensationNoAdsView = new UIType("View/Dialogs/CompensationNoAdsView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType OnestrokeUserGuideView = new UIType("View/Dialogs/OnestrokeUserGuideView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType FillUserGuideView = new UIType("View/Dialogs/FillUserGuideView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType FaceboolFollowView = new UIType("View/Dialogs/FaceboolFollowView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType PauseView = new UIType("View/Dialogs/PauseView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType HavingFunView = new UIType("View/Dialogs/HavingFunView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType RateusView = new UIType("View/Dialogs/RateusView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType NewPlayerRewardsView = new UIType("View/Dialogs/NewPlayerRewardsView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UnLockGameView = new UIType("View/Dialogs/UnLockGameView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UnLockVideoGameView = new UIType("View/Dialogs/UnLockVideoGameView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UnLockSectionView = new UIType("View/Dialogs/UnLockSectionView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UnLockVideoSectionView = new UIType("View/Dialogs/UnLockVideoSectionView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType UnLockNewGameView = new UIType("View/Dialogs/UnLockNewGameView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType DiscountView = new UIType("View/Dialogs/DiscountView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType SlotView = new UIType("View/Dialogs/SlotView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType VideoLoadingView = new UIType("View/Dialogs/VideoLoadingView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType NewFeaturesView = new UIType("View/Dialogs/NewFeaturesView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType LanguageSettingView = new UIType("View/LanguageSettingView", _canvansConfig: CanvansConfig.NORMAL_CANVANS_CONFIG);

        /// <summary>
        /// SceneLoadingView, TipView and AddChallengeCountView are the only entries using the
        /// overlay canvas config.
        /// </summary>
        public static readonly UIType SceneLoadingView = new UIType("View/SceneLoadingView", _canvansConfig: CanvansConfig.OVERLAY_CANVANS_CONFIG);

        public static readonly UIType PromotionsActivityView = new UIType("View/Dialogs/PromotionsActivityView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        /// <summary>
        /// Name comes from the path, not the field, so this entry's Name is NoAdView.
        /// </summary>
        public static readonly UIType NoAdsView = new UIType("View/Dialogs/NoAdView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType TipView = new UIType("View/Dialogs/TipView", _canvansConfig: CanvansConfig.OVERLAY_CANVANS_CONFIG);

        public static readonly UIType AddChallengeCountView = new UIType("View/Dialogs/AddChallengeCountView", _canvansConfig: CanvansConfig.OVERLAY_CANVANS_CONFIG);

        /// <summary>
        /// With no config arguments this entry gets both defaults, and its Name is Solving, the
        /// segment after the last slash.
        /// </summary>
        public static readonly UIType SolvingView = new UIType("View/Other/Solving");
        public static readonly UIType ShopMessageView = new UIType("View/Dialogs/ShopMessageView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);
        public static readonly UIType FlowUnfillTipView = new UIType("View/Dialogs/FlowUnfillTipView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType SudokuTipView = new UIType("View/Dialogs/SudokuTip", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);

        public static readonly UIType BlendokuGuideView = new UIType("View/Dialogs/BlendokuGuide", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);
        

        /// <summary>
        /// This is the only entry that sets both configs, pairing the dialog canvas with the shop
        /// cutout that ShopView also uses.
        /// </summary>
        public static readonly UIType ShopLoadingView = new UIType(
            "View/Dialogs/ShopLoadingView",
            _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG,
            _cutoutConfig: CutoutConfig.SHOP_CUTOUTCONFIG
        );

        
        public static readonly UIType VideoADPromoView = new UIType("View/Dialogs/VideoADPromoView", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);
        public static readonly UIType VideoADPromoView_3 = new UIType("View/Dialogs/VideoADPromoView_3", _canvansConfig: CanvansConfig.DIALOG_CANVANS_CONFIG);


        /// <summary>
        /// Null optional configs are replaced with defaults, so canvansConfig and cutoutConfig are
        /// never null after construction; a null path throws when Name is derived.
        /// </summary>
        public UIType(string path, string displayName = "", CanvansConfig _canvansConfig = null, CutoutConfig _cutoutConfig = null)
        {
            Path = path;
            // A new default object is built on each call, so default configs are never shared
            // between entries.
            canvansConfig = _canvansConfig == null ? new CanvansConfig(CameraType.Normal, CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 0f) : _canvansConfig;
            // The result of SetColor is what gets stored, so the default cutout carries
            // normalColor and an empty string.
            cutoutConfig = _cutoutConfig == null ? new CutoutConfig(string.Empty).SetColor(CutoutConfig.normalColor) : _cutoutConfig;
            // LastIndexOf returns -1 when there is no slash, so the +1 gives 0 and Name becomes
            // the whole path; for View/Dialogs/PauseView it finds index 12 and yields PauseView,
            // while a trailing slash would give an empty Name.
            Name = path.Substring(path.LastIndexOf('/') + 1);
            DisplayName = displayName;
        }

        /// <summary>
        /// All properties have private setters and are assigned only in the constructor, so each
        /// instance is fixed once built.
        /// </summary>
        public string Path { get; private set; }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public CanvansConfig canvansConfig { get; private set; }

        public CutoutConfig cutoutConfig { get; private set;}

        /// <summary>
        /// Shows only Path and Name, leaving out DisplayName and both configs.
        /// </summary>
        public override string ToString()
        {
            return string.Format("path : {0} name : {1}", Path, Name);
        }
    }
}
