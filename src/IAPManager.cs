/*
 * Runs in-app purchasing on top of Unity IAP and also decides which shop items and sales are
 * currently shown. Start registers the products from IAPConfig.itemList and initializes the store,
 * and OnInitialized keeps the controller that later purchase and restore calls need.
 * PurchaseButtonClick stores the page and source, shows the loading view and starts the purchase.
 * The store then calls back either OnPurchaseFailed or ProcessPurchase, which checks the receipt
 * locally before granting coins or no-ads through OnPurchaseSuccess. The static hasUserAction flag
 * links the click to the callback and decides whether coins and revenue events are given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;


public class IAPManager : MonoBehaviour,IStoreListener {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
	/// it is destroyed.
	/// </summary>
	public static IAPManager instance;
	/// <summary>
	/// Null until OnInitialized runs, and every store-facing method checks it to decide whether the
	/// store is ready.
	/// </summary>
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	private CrossPlatformValidator validator;
	/// <summary>
	/// Set true only after PurchaseButtonClick passes its checks, and reset on failure, on an
	/// invalid receipt and after a grant. A ProcessPurchase that arrives without a click in this
	/// session still gets its no-ads flag and recharge stats, but no coins, revenue events or
	/// success callbacks.
	/// </summary>
	public static bool hasUserAction = false;
	bool hasRestoreClicked = false;
	/// <summary>
	/// Multicast delegates built up by RegisterPurchaseEvent and taken apart by
	/// UnRegisterPurchaseEvent; they are invoked with their current contents at each purchase
	/// result.
	/// </summary>
	Action<Product> purchaseSuccesAction;
	Action<PurchaseFailureReason> purchaseFailAction;


	private bool IsInitialized ()
	{
		return m_Controller != null;
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		// The Apple extension is fetched on every platform; RestoreButtonClick relies on it being
		// set here.
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions> ();

		LogUtil.Log("[TestInfo] IAP OnInitialized:success");

		// Hands every product, available or not, to IAPConfig so it can fill in store-localized
		// prices.
		IAPConfig.InitLocalizedPrice(controller.products.all);

		// Only development builds list the purchasable products, as currency code, numeric price,
		// formatted price and product id.
		if(Debug.isDebugBuild)
		{
			LogUtil.Log("[TestInfo] Available items:");
			foreach (var item in controller.products.all)
			{
				if (item.availableToPurchase)
				{

					LogUtil.Log("[TestInfo]" + string.Join(" - ",
						                 new[]
					{
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString,
						item.definition.id,

					}));
				}
			}
		}
	}


	public void OnInitializeFailed (InitializationFailureReason error)
	{
		LogUtil.Log("[TestInfo] Billing failed to initialize!");
		// Only these three reasons get their own message; any other reason logs just the generic
		// line above.
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:

			LogUtil.LogError("[TestInfo] Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			LogUtil.Log("[TestInfo] Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			LogUtil.Log("[TestInfo] No products available for purchase!");
			break;
		}
	}

	/// <summary>
	/// Clears the click flag and hides the loading view before notifying fail subscribers, so a
	/// subscriber can start a new purchase straight away.
	/// </summary>
	public void OnPurchaseFailed (Product item, PurchaseFailureReason failureReason)
	{
		LogUtil.Log("[TestInfo] Purchase failed: "+ item.definition.id);
		LogUtil.Log(failureReason);
		ReportError.Report(string.Format("IAP:OnPurchaseFailed,productID:{0}---{1}",item.definition.id,failureReason));
		hasUserAction = false;
		ShopLoadingView.Hide();
		if (purchaseFailAction != null)
		{
			purchaseFailAction(failureReason);
		}
	}

	/// <summary>
	/// Returns Complete on every path, including an invalid receipt and an exception during the
	/// grant, so no transaction is left pending for the store to deliver again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		LogUtil.Log("[TestInfo] 购买成功: "+ e.purchasedProduct.definition.id);
		LogUtil.Log("[TestInfo] Receipt: " + e.purchasedProduct.receipt);
		ReportError.Report(string.Format("IAP:ProcessPurchase,productID:{0}",e.purchasedProduct.definition.id));
		ShopLoadingView.Hide();

		// Logged before validation, so it is recorded even for a receipt rejected below.
		// BeforeAddCoins is the balance before any grant, and From is the source stored by the
		// last PurchaseButtonClick.
		Dictionary<string,object> dict = new Dictionary<string, object>{
			{"From",iAPFrom.ToString()},
			{"Product",e.purchasedProduct.definition.id},
			{"Country",Application.systemLanguage.ToString()},
			{"BeforeAddCoins",GameData.GetPlayerData().Coin},
		};
		PbAnalytics.LogAppEvent(enFirebase.purchase_success,dict);

		try
		{
			string bundleID = Application.identifier;  

			// Validation uses the app's own bundle identifier, so Validate throws for a receipt
			// issued to another app or failing signature checks, and the catch below handles it.
			validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
				AppleTangle.Data(), UnityChannelTangle.Data(), bundleID);

			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
			LogUtil.Log("[TestInfo] 校验成功 Receipt is valid. Contents:");
			foreach (IPurchaseReceipt row in result)
			{
				LogUtil.Log("[TestInfo] "+row.productID);
				LogUtil.Log("[TestInfo] "+row.purchaseDate);
				LogUtil.Log("[TestInfo] "+row.transactionID);
			}

		}
		catch (Exception exception)
		{
			// No content is granted for an invalid receipt, and the receipt text goes into the
			// error report with the product id.
			LogUtil.Log("[TestInfo] 校验不成功:Invalid receipt, not unlocking content. "+exception);
			hasUserAction = false;
			ReportError.Report(string.Format("ProcessPurchase:{0}-{1}-{2}",e.purchasedProduct.definition.id,e.purchasedProduct.receipt,exception.Message));
			return PurchaseProcessingResult.Complete;
		}

        // A grant that throws is only reported; it does not change the Complete result.
        try
        {
            OnPurchaseSuccess(e.purchasedProduct);
        }
        catch (Exception ex)
        {
            ReportError.Report(string.Format("OnPurchaseSuccess:{0}-{1}", e.purchasedProduct.definition.id, ex.Message));
        }

		return PurchaseProcessingResult.Complete;
	}

	void Awake(){
		instance = this;
	}

	void OnDestroy(){
		instance = null;
	}

	/// <summary>
	/// Items with an iOS id are registered under item.id but map to item.id on Google Play and to
	/// id_ios on the App Store. Items without one use item.id on every store. Initialize is
	/// asynchronous and answers through OnInitialized or OnInitializeFailed.
	/// </summary>
	void Start ()
	{
		var module = StandardPurchasingModule.Instance();

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

		List<IAPConfig.IAPItem> itemList = IAPConfig.itemList;
		foreach (var item in itemList)
		{
			if(!string.IsNullOrEmpty(item.id_ios))
            {//ios需要另一个ios产品id，android 则需要Google Play和APP Store 的产品ID
				builder.AddProduct(item.id, item.type,
					new IDs()
					{
						{ item.id, "GooglePlay" },
						{ item.id_ios, "AppleAppStore" }//AppleAppStore需要为appstore connect 创建的产品id
					}
				);
			}
			else
            {
				builder.AddProduct(item.id, item.type);
			}
		}

		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// Before initialization this only logs. Otherwise the outcome is just logged by
	/// OnTransactionsRestored, and restored products arrive through ProcessPurchase.
	/// </summary>
	public void RestoreButtonClick () {
		LogUtil.LogError("[TestInfo] 开始restore");
		if (m_Controller == null)
		{
			LogUtil.LogError("[TestInfo] RestorePurchases FAIL.Purchasing is not initialized");
			return;
		}

		hasRestoreClicked = true;
		m_AppleExtensions.RestoreTransactions (OnTransactionsRestored);
	}

	void OnTransactionsRestored(bool success){
		LogUtil.Log("[TestInfo] Transactions restore:" + success);
	}

	/// <summary>
	/// Of the three early returns, only the not-initialized case shows a message to the player; an
	/// unknown or unavailable id only logs, and the loading view is never shown.
	/// </summary>
	public void PurchaseButtonClick (string productID, IAPPage page, IAPFrom iAPFrom) {
		LogUtil.LogError("[TestInfo] 开始购买:" + productID);
		ReportError.Report(string.Format("IAP:PurchaseButtonClick,productID:{0}",productID));
		ShopView.hasUserAction = true;
		if (m_Controller == null)
		{
			LogUtil.LogError("[TestInfo] Purchasing is not initialized");
			ShopMessageView.ShowMessage(MultiUtils.GetString("str_Purchasingun"));
			return;
		}

		var product = m_Controller.products.WithID (productID);
		if (product == null)
		{
			LogUtil.LogError("[TestInfo] No product has id "+ productID);
			return;
		}

		if (!product.availableToPurchase)
		{
			LogUtil.LogError("[TestInfo] Product is not available, id: "+ productID);
			return;
		}

		ShopLoadingView.Show();
		hasUserAction = true;
		// Page and source must be stored before InitiatePurchase, because ProcessPurchase and the
		// grant read these fields rather than taking them from the store.
		this.iAPPage = page;
		this.iAPFrom = iAPFrom;
		m_Controller.InitiatePurchase (product);
	}

	IAPPage iAPPage;
	IAPFrom iAPFrom;
    /// <summary>
    /// Store-driven path: grants with the page and source kept from the last click, then fires
    /// success subscribers only for a clicked purchase. It clears both flags so the next grant
    /// needs a new click.
    /// </summary>
    void OnPurchaseSuccess(Product product)
    {
		LogUtil.Log(string.Format("[TestInfo] 校验通过 OnPurchaseSuccess,hasUserAction:{0},product:{1}",hasUserAction,product.definition.id));
        OnPurchaseSuccess(product, iAPPage, iAPFrom);

        if (hasUserAction && purchaseSuccesAction != null)
        {
            purchaseSuccesAction(product);
        }

        hasUserAction = false;
        hasRestoreClicked = false;
    }

    /// <summary>
    /// Recharge stats are updated on every call, whatever the click flag. RechargeAmount adds the
    /// raw localized price, so purchases in different currencies are summed as plain numbers. The
    /// last recharge time is skipped while DateTimeManager reports an exception state.
    /// </summary>
    public void OnPurchaseSuccess(Product product, IAPPage iAPPage, IAPFrom iAPFrom)
    {
        string Log = null;
        int addCoin = 0;
        string lastTime = string.Empty;
		GameData.IsRechargeUser = true;
		GameData.RechargeAmount += (float)product.metadata.localizedPrice;
		if(!DateTimeManager.Instance.IsException)
		{
			GameData.LastRechargeTime = DateTimeManager.Instance.Now;
		}

        // Maps each product id to its coin amount, no-ads grant, analytics label and, for sale
        // items, a purchase-time key. An id not listed here grants nothing and leaves the label
        // null.
        switch (product.definition.id)
        {
            case "remove_ads_1_99":
                GameData.SetNoAdHasBought();
                LogUtil.LogError("[TestInfo] 给与 去广告 商品");
                Log = "remove_ads";
                break;
            case "240_coins_1_99":
                addCoin = 240;
                Log = "240";
                break;
            case "240_coins_0_99_discount":
                // The key joins a fixed prefix, the enum member's name and the product id.
                // GetShopIAPItems builds the same key for the Friday item to decide whether to
                // show it.
                lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.ServerConfig + product.definition.id;
                addCoin = 240;
                Log = "240sale";
                break;
            case "240_coins_sale_0_99":
                lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Dialog_240__0_99 + product.definition.id;
                addCoin = 240;
                Log = "240sale";
                break;
            case "660_coins_4_99":
                addCoin = 660;
                Log = "660";
                break;
            case "660_coins_sale_2_99":
                lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Dialog_660__2_99 + product.definition.id;
                addCoin = 660;
                Log = "660sale";
                break;
            case "660_coins_no_ads_4_99":
                GameData.SetNoAdHasBought();
                addCoin = 660;
                Log = "660_no_ads";
                LogUtil.LogError("[TestInfo] 给与 去广告 商品");
                break;
            case "1440_coins_no_ads_9_99":
                GameData.SetNoAdHasBought();
                addCoin = 1440;
                Log = "1440_no_ads";
                LogUtil.LogError("[TestInfo] 给与 去广告 商品");
                break;
            case "1440_coins_9_99":
                addCoin = 1440;
                Log = "1440";
                break;
            case "1440_coins_sale_4_99":
                lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Dialog_1440__4_99 + product.definition.id;
                addCoin = 1440;
                Log = "1440sale";
                break;
            case "3120_coins_19_99":
                addCoin = 3120;
                Log = "3120";
                break;
            case "3120_coins_sale_9_99":
				lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Dialog_3120__9_99 + product.definition.id;
                addCoin = 3120;
                Log = "3120sale";
                break;
            case "3120_coins_no_ads_19_99":
                GameData.SetNoAdHasBought();
                addCoin = 3120;
                Log = "3120_no_ads";
                LogUtil.LogError("[TestInfo] 给与 去广告 商品");
                break;
            case "480_coins_1_99_discount":
                lastTime = "KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Friday + product.definition.id;
                addCoin = 480;
                Log = "480promotion";
                break;
        }

        if (!string.IsNullOrEmpty(lastTime))
            DateTimeManager.Instance.SetBuyTimeToNow(lastTime);

        // No-ads flags were already set above whatever this flag says; coins, the AppsFlyer event
        // and the Facebook purchase event need a click in this session.
        if (hasUserAction)
        {
            float delayTime = GetCoinDelayTime(iAPPage);
            if (addCoin > 0)
            {
                GameData.GetPlayerData().AddCoin(addCoin,enCoinChangeType.shop,true,delayTime);
                LogUtil.LogError("[TestInfo] 给与 " + addCoin + "金币 商品");
            }

            var dict = new Dictionary<string, string>();
            dict.Add("af_currency", product.metadata.isoCurrencyCode);
            // The decimal price becomes text by concatenation, so it uses the current culture's
            // formatting.
            dict.Add("af_revenue", product.metadata.localizedPrice + string.Empty);
            AppsFlyer.trackRichEvent("af_purchase", dict);

            var data = new Dictionary<string, object>();
            data.Add("From", iAPFrom.ToString());
            data.Add("Package", Log);
            FBAnalytics.LogPurchase((float)product.metadata.localizedPrice,
                                        product.metadata.isoCurrencyCode,
                                        data);
        }
    }

	/// <summary>
	/// Delay passed to AddCoin: 0.5 s from the promotion page, 1.2 s from the shop, and 0 from any
	/// other page.
	/// </summary>
	public static float GetCoinDelayTime(IAPPage source)
	{
		float delayTime = 0f;
		if(source == IAPPage.Promotion)
			delayTime = 0.5f;
		else if(source == IAPPage.Shop)
			delayTime = 1.2f;
		return delayTime;
	}

	/// <summary>
	/// Before initialization this returns an empty array, never null.
	/// </summary>
	public Product[] AllProducts()
	{
		if (m_Controller != null){
			return m_Controller.products.all;
		}
		return new Product[]{};
	}

	/// <summary>
	/// Both delegates may be null; combining with null leaves the existing list unchanged.
	/// </summary>
	public void RegisterPurchaseEvent(Action<Product> successAction, Action<PurchaseFailureReason> failAction = null)
	{
		purchaseSuccesAction += successAction;
		purchaseFailAction += failAction;
	}

	/// <summary>
	/// Null arguments are skipped, so removing only the success handler leaves the fail handlers
	/// alone.
	/// </summary>
	public void UnRegisterPurchaseEvent(Action<Product> successAction, Action<PurchaseFailureReason> failAction = null)
	{
		if (successAction != null)
		{
			purchaseSuccesAction -= successAction;
		}

		if (failAction != null)
		{
			purchaseFailAction -= failAction;
		}

	}



	/// <summary>
	/// 是否在商品促销促销中.   pro code 独占
	/// </summary>
	/// <returns><c>true</c>, if during shop poro was ised, <c>false</c> otherwise.</returns>
	public static bool IsDuringShopPoro(out TimeSpan timeSpan){

		// Needs server shop settings with both bounds present and a normal DateTimeManager state.
		// Convert.ToDateTime parses with the current culture, and the window is checked against
		// the device clock. Example: begin 10:00, end 12:00, now 11:30 gives true and 30 minutes
		// left; at 12:00 exactly it is false.
		shopSettings setting = MonoSingleton<ServerConfig>.Instance.ServerData.shopSettings;
        if (setting == null || string.IsNullOrEmpty(setting.saleBegin) || string.IsNullOrEmpty(setting.saleOver))
		{
			timeSpan = TimeSpan.Zero;
			return false;
		}

		if(DateTimeManager.Instance.IsException)
		{
			timeSpan = TimeSpan.Zero;
			return false;
		}

		DateTime begin = Convert.ToDateTime(setting.saleBegin);
		DateTime end = Convert.ToDateTime(setting.saleOver);
		DateTime now = DateTime.Now;
		if(now>=begin && now < end)
		{
			timeSpan = end - now;
			return true;
		}
		else
		{
			timeSpan = TimeSpan.Zero;
			return false;
		}
	}

	/// <summary>
	/// 是否在商品促销期间 一级入口总开关
	/// </summary>
	/// <returns></returns>
	public static bool IsDuringShopPoro()
	{
		// True if any discount type is active; the private overload can only report true for
		// Friday.
		foreach(IAPConfig.DiscountType type in Enum.GetValues(typeof(IAPConfig.DiscountType)))
		{
			if(IsDuringShopPoro(type))
				return true;
		}
		return false;
	}
	/// <summary>
	/// 获取打折类型
	/// </summary>
	/// <returns></returns>
	private static bool IsDuringShopPoro(IAPConfig.DiscountType type)
	{
		// Friday is checked against DateTimeManager's clock; None and every other type are always
		// false.
		if(DateTimeManager.Instance.IsException)
			return false;
		switch(type)
		{
		case IAPConfig.DiscountType.None: return false;
		//在这里添加需要打折 productId
		case IAPConfig.DiscountType.Friday: 
			if(DateTimeManager.Instance.Now.DayOfWeek == DayOfWeek.Friday)
				return true;
			else
				return false;
		default: return false;
		}
	}

	/// <summary>
	/// 获取折扣时长
	/// </summary>
	/// <returns></returns>
	public static TimeSpan DiscountTime(IAPConfig.DiscountType type)
	{
		// Time left until the coming midnight on a Friday. Example: Now is Friday 18:30; adding a
		// day and keeping only the date gives Saturday 00:00, so the result is 5:30. Other days
		// and other types give zero.
		TimeSpan timeSpan = TimeSpan.Zero;
		if(DateTimeManager.Instance.IsException)
			return timeSpan;
		switch(type)
		{
		case IAPConfig.DiscountType.Friday: 
			{
				if(DateTimeManager.Instance.Now.DayOfWeek == DayOfWeek.Friday)
				{
					DateTime end = DateTimeManager.Instance.Now;
					end = Convert.ToDateTime(end.AddDays(1).ToString("yyyy-MM-dd"));
					timeSpan = end - DateTimeManager.Instance.Now;
				}
				break;
			}
		}
		return timeSpan;
	}
	/// <summary>
	/// 获取商城列表
	/// </summary>
	/// <returns></returns>
	public static List<IAPConfig.IAPItem> GetShopIAPItems()
	{
		// Works on a copy, so inserting and removing below never changes IAPConfig.shopItemList.
		var items = new List<IAPConfig.IAPItem>(IAPConfig.shopItemList);
		// 周五限时产品
		if(IsDuringShopPoro(IAPConfig.DiscountType.Friday))
		{
			IAPConfig.IAPItem temp = null;
			temp = IAPConfig.GetDiscountItemByID("480_coins_1_99_discount");
            if (temp != null)
            {
                int i = 0;
                // The Friday item is shown when the stored purchase time cannot be read for its
                // key, or when the returned value is above -1.
                if (!DateTimeManager.Instance.TimeFromPrefsByKeyInDiscount("KEY_TimeOfBuyOfDiscount" + IAPConfig.DiscountType.Friday + temp.id, IAPConfig.DiscountType.Friday, out i) || i > -1)
                {
					//用到这种写法的，都得加Equals,不加check会有问题
					IAPConfig.IAPItem item = items.Find(p=>(p.title.Equals(temp.title)) );
					if(item!=null){
						items.Insert(items.IndexOf(item),temp);
						items.Remove(item);
					}else{
                    	items.Insert(0, temp);
					}
                }
            }
		}
		//no ad
		if (GameData.HasBoughtNoAd())
		{
			// After no-ads is owned, its standalone product is dropped from the list.
			IAPConfig.IAPItem item = items.Find((p)=>p.id.Equals("remove_ads_1_99"));
			if(item!=null){
				items.Remove(item);
			}
		}
		return items;
	}

	/// <summary>
	/// Same window test on the same server fields as IsDuringShopPoro, but without the
	/// DateTimeManager exception check.
	/// </summary>
	public static bool IsDuringNewPlayerPoro(out TimeSpan timeSpan)
	{
		shopSettings setting = MonoSingleton<ServerConfig>.Instance.ServerData.shopSettings;
		if (setting == null || string.IsNullOrEmpty(setting.saleBegin) || string.IsNullOrEmpty(setting.saleOver))
		{
			timeSpan = TimeSpan.Zero;
			return false;
		}
		DateTime begin = Convert.ToDateTime(setting.saleBegin);
		DateTime end = Convert.ToDateTime(setting.saleOver);
		DateTime now = DateTime.Now;
		if(now>=begin && now < end)
		{
			timeSpan = end - now;
			return true;
		}
		else
		{
			timeSpan = TimeSpan.Zero;
			return false;
		}
	}

	/// <summary>
	/// Any return of focus hides the loading view, whether or not a purchase is in progress.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			ShopLoadingView.Hide();
		}
	}
}
