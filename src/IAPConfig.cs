/*
 * Builds a fixed in-app purchase catalog and answers lookups about it. The static constructor
 * fills three shop lists and a master itemList that holds the Friday item plus every shop entry,
 * and seeds currency symbols. Id predicates classify product ids by exact string match. Display
 * prices come from localizePriceDict, which InitLocalizedPrice fills from store products; until
 * then, or for unmapped currencies, GetLocalizedPrice falls back to "$" plus the catalog price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPConfig
{
    public class IAPItem
    {
        public string id;
        public string id_ios;
        public ProductType type;
        public string title;
        public string desc;
        public float price;
        /// <summary>
        /// Stays -1 for items with no discount. Discounted items set it to the pre-discount price,
        /// for example 1.99 for a 0.99 sale.
        /// </summary>
        public float originalPrice = -1;
        public DiscountType discountType;

        /// <summary>
        /// Equality is by id alone. The two separate ID_240_COIN objects built in the constructor
        /// compare equal. Because the type check is exact, a subclass instance never equals an
        /// IAPItem.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj.GetType() != typeof(IAPConfig.IAPItem)) {
                return false;
            }
            IAPItem item = (IAPConfig.IAPItem)obj;
            return string.Equals(id, item.id);
        }

        /// <summary>
        /// Hashes the same field Equals compares, so equal items land in the same bucket of hashed
        /// collections.
        /// </summary>
        public override int GetHashCode() {
            return id.GetHashCode();
        }

        /// <summary>
        /// Matching is by substring, and the first match wins. "Remove AD" is replaced whole, while
        /// "240 Coins" becomes "240 " plus the localized coins word. Null, empty or unmatched
        /// titles come back unchanged.
        /// </summary>
        public string GetTitle()
        {
            if (!string.IsNullOrEmpty(title))
            {
                if (title.Contains("Remove AD"))
                {
                    return MultiUtils.GetString("str_RemoveAds");
                }
                if (title.Contains("Coins"))
                {
                    return title.Replace("Coins", MultiUtils.GetString("str_coins"));
                }
            }
            return title;
        }

        /// <summary>
        /// Checks run in order and the first substring hit wins. "100% extra" does not contain "10%
        /// extra", so it reaches its own branch. Only the "discount" case falls back to the raw
        /// text when the localized string is empty; the other cases return whatever MultiUtils
        /// gives.
        /// </summary>
        public string GetDesc()
        {
            if (!string.IsNullOrEmpty(desc))
            {
                if (desc.Contains("10% extra"))
                {
                    return MultiUtils.GetString("str_10Extra");
                }
                if (desc.Contains("20% extra"))
                {
                    return MultiUtils.GetString("str_20Extra");
                }
                if (desc.Contains("30% extra"))
                {
                    return MultiUtils.GetString("str_30Extra");
                }
                if (desc.Contains("100% extra"))
                {
                    return MultiUtils.GetString("str_100Extra");
                }
                if (desc.Contains("discount"))
                {
                    string s = MultiUtils.GetString("str_discount");
                    if (string.IsNullOrEmpty(s))
                    {
                        return desc;
                    }
                    else
                    {
                        return s;
                    }
                }
            }
            return desc;
        }
    }

    /// <summary>
    /// Besides None, Friday and ServerConfig, each Dialog value is assigned to exactly one sale
    /// item in the constructor and in GetDiscountItemByID.
    /// </summary>
    public enum DiscountType
    {
        None,
        Friday,
        ServerConfig,

        Dialog_240__0_99,
        Dialog_660__2_99,
        Dialog_1440__4_99,
        Dialog_3120__9_99,

    }

    /// <summary>
    /// Ids are compared by exact string equality throughout this class and against store product
    /// ids. Renaming one changes which product every predicate and lookup matches.
    /// </summary>
    public const string ID_240_COIN = "240_coins_1_99";
    public const string ID_240_COIN_DISCOUNT = "240_coins_0_99_discount";
    public const string ID_240_COIN_SALE = "240_coins_sale_0_99";
    public const string ID_REMOVE_AD = "remove_ads_1_99";
    public const string ID_660_COIN = "660_coins_4_99";
    public const string ID_660_COIN_SALE = "660_coins_sale_2_99";
    public const string ID_660_COIN_NO_AD = "660_coins_no_ads_4_99";
    public const string ID_1440_COIN = "1440_coins_9_99";
    public const string ID_1440_COIN_SALE = "1440_coins_sale_4_99";
    public const string ID_1440_COIN_NO_AD = "1440_coins_no_ads_9_99";
    public const string ID_3120_COIN = "3120_coins_19_99";
    public const string ID_3120_COIN_SALE = "3120_coins_sale_9_99";
    public const string ID_3120_COIN_NO_AD = "3120_coins_no_ads_19_99";

    //friday price
    public const string ID_480_COIN_DISCOUNT = "480_coins_1_99_discount";

    /// <summary>
    /// Order after construction: the Friday 480 item, then shopItemList, shopADItemList and
    /// shop_DiscountItemList. ID_240_COIN appears twice here, and lookups return the first one.
    /// </summary>
    public static List<IAPItem> itemList = new List<IAPItem>();


    public static List<IAPItem> shopItemList = new List<IAPItem>();
    public static List<IAPItem> shop_DiscountItemList = new List<IAPItem>();
    public static List<IAPItem> shopADItemList = new List<IAPItem>();

    /// <summary>
    /// Runs once before any static member is used. Dictionary.Add would throw on a repeated key, so
    /// each currency code may be added only once. CAD and AUD share "$" with USD, so the symbol
    /// alone does not show the currency.
    /// </summary>
    static IAPConfig() {
        currenyDict.Add("PHP", "₱");
        currenyDict.Add("USD", "$");
        currenyDict.Add("GBP", "£");
        currenyDict.Add("CAD", "$");
        currenyDict.Add("AUD", "$");
        IAPItem item = new IAPItem();
        item.id = ID_REMOVE_AD;
        item.type = ProductType.NonConsumable;
        item.title = "Remove AD";
        item.desc = string.Empty;
        item.price = 1.99F;
        shopItemList.Add(item);
        item = new IAPItem();
        item.id = ID_240_COIN;
        item.type = ProductType.Consumable;
        item.title = "240 Coins";
        item.desc = string.Empty;
        item.price = 1.99F;
        shopItemList.Add(item);

        item = new IAPItem();
        item.id = ID_660_COIN;
        item.type = ProductType.Consumable;
        item.title = "660 Coins";
        item.desc = "10% extra";
        item.price = 4.99F;
        shopItemList.Add(item);
        

        item = new IAPItem();
        item.id = ID_1440_COIN;
        item.type = ProductType.Consumable;
        item.title = "1440 Coins";
        item.desc = "20% extra";
        item.price = 9.99F;
        shopItemList.Add(item);
        

        item = new IAPItem();
        item.id = ID_3120_COIN;
        item.type = ProductType.Consumable;
        item.title = "3120 Coins";
        item.desc = "30% extra";
        item.price = 19.99F;
        shopItemList.Add(item);
        

        // A second, separate object with the same id as the plain 240 pack, listed so the no-ads
        // shop also offers it.
        item = new IAPItem();
        item.id = ID_240_COIN;
        item.type = ProductType.Consumable;
        item.title = "240 Coins";
        item.desc = string.Empty;
        item.price = 1.99F;
        shopADItemList.Add(item);

        // The no-ads packs are NonConsumable, unlike their plain Consumable counterparts with the
        // same coin counts.
        item = new IAPItem();
        item.id = ID_660_COIN_NO_AD;
        item.type = ProductType.NonConsumable;
        item.title = "660 Coins";
        item.desc = "10% extra";
        item.price = 4.99F;
        shopADItemList.Add(item);
        

        item = new IAPItem();
        item.id = ID_1440_COIN_NO_AD;
        item.type = ProductType.NonConsumable;
        item.title = "1440 Coins";
        item.desc = "20% extra";
        item.price = 9.99F;
        shopADItemList.Add(item);
        

        item = new IAPItem();
        item.id = ID_3120_COIN_NO_AD;
        item.type = ProductType.NonConsumable;
        item.title = "3120 Coins";
        item.desc = "30% extra";
        item.price = 19.99F;
        shopADItemList.Add(item);
        
        //discount---------------------------
         item = new IAPItem();
        // The discount items below copy their field values from GetDiscountItemByID case by case.
        // A price change must be made in both places or the two will disagree.
        item.id = ID_240_COIN_DISCOUNT;
        item.type = ProductType.Consumable;
        item.title = "240 Coins";
        item.desc = "discount";
        item.price = 0.99F;
        item.originalPrice = 1.99F;
        item.discountType = IAPConfig.DiscountType.ServerConfig;
        shop_DiscountItemList.Add(item);

        item = new IAPItem();
        item.id = ID_240_COIN_SALE;
        item.type = ProductType.Consumable;
        item.title = "240 Coins";
        item.desc = "discount";
        item.price = 0.99F;
        item.originalPrice = 1.99F;
        item.discountType = IAPConfig.DiscountType.Dialog_240__0_99;
        shop_DiscountItemList.Add(item);

        item = new IAPItem();
        item.id = ID_660_COIN_SALE;
        item.type = ProductType.Consumable;
        item.title = "660 Coins";
        item.desc = "discount";
        item.price = 2.99F;
        item.originalPrice = 4.99F;
        item.discountType = IAPConfig.DiscountType.Dialog_660__2_99;
        shop_DiscountItemList.Add(item);

        item = new IAPItem();
        item.id = ID_1440_COIN_SALE;
        item.type = ProductType.Consumable;
        item.title = "1440 Coins";
        item.desc = "discount";
        item.price = 4.99F;
        item.originalPrice = 9.99F;
        item.discountType = IAPConfig.DiscountType.Dialog_1440__4_99;
        shop_DiscountItemList.Add(item);

        item = new IAPItem();
        item.id = ID_3120_COIN_SALE;
        item.type = ProductType.Consumable;
        item.title = "3120 Coins";
        item.desc = "discount";
        item.price = 9.99F;
        item.originalPrice = 19.99F;
        item.discountType = IAPConfig.DiscountType.Dialog_3120__9_99;
        shop_DiscountItemList.Add(item);

        item = new IAPItem();
        item.id = ID_480_COIN_DISCOUNT;
        item.type = ProductType.Consumable;
        item.title = "480 Coins";
        item.desc = "100% extra";
        item.price = 1.99F;
        item.originalPrice = 3.98F;
        item.discountType = IAPConfig.DiscountType.Friday;
        // The Friday item goes only into itemList, not any shop list. It is reached through
        // FindItemById, GetLocalizedPrice and GetDiscountItemByID.
        itemList.Add(item);
        //discount---------------------------


        itemList.AddRange(shopItemList);
        // AddRange copies references, so itemList holds the same objects as the shop lists.
        // Removing an item from a shop list later leaves it in itemList.
        itemList.AddRange(shopADItemList);
        itemList.AddRange(shop_DiscountItemList);
    }

    /// <summary>
    /// Returns a new object on every call, so callers may change it without touching the static
    /// lists. Only the six sale or discount ids are known. Any other id, including plain pack ids,
    /// returns null.
    /// </summary>
    public static IAPItem GetDiscountItemByID(string id) {
        switch (id) {
            case ID_240_COIN_DISCOUNT: {
                    IAPItem item = new IAPItem();
                    item.id = ID_240_COIN_DISCOUNT;
                    item.type = ProductType.Consumable;
                    item.title = "240 Coins";
                    item.desc = "discount";
                    item.price = 0.99F;
                    item.originalPrice = 1.99F;
                    item.discountType = IAPConfig.DiscountType.ServerConfig;
                    return item;
                }
            case ID_240_COIN_SALE: {
                    IAPItem item = new IAPItem();
                    item.id = ID_240_COIN_SALE;
                    item.type = ProductType.Consumable;
                    item.title = "240 Coins";
                    item.desc = "discount";
                    item.price = 0.99F;
                    item.originalPrice = 1.99F;
                    item.discountType = IAPConfig.DiscountType.Dialog_240__0_99;
                    return item;
                }
            case ID_660_COIN_SALE: {
                    IAPItem item = new IAPItem();
                    item.id = ID_660_COIN_SALE;
                    item.type = ProductType.Consumable;
                    item.title = "660 Coins";
                    item.desc = "discount";
                    item.price = 2.99F;
                    item.originalPrice = 4.99F;
                    item.discountType = IAPConfig.DiscountType.Dialog_660__2_99;
                    return item;

                }
            case ID_1440_COIN_SALE: {
                    IAPItem item = new IAPItem();
                    item.id = ID_1440_COIN_SALE;
                    item.type = ProductType.Consumable;
                    item.title = "1440 Coins";
                    item.desc = "discount";
                    item.price = 4.99F;
                    item.originalPrice = 9.99F;
                    item.discountType = IAPConfig.DiscountType.Dialog_1440__4_99;
                    return item;
                }
            case ID_3120_COIN_SALE: {
                    IAPItem item = new IAPItem();
                    item.id = ID_3120_COIN_SALE;
                    item.type = ProductType.Consumable;
                    item.title = "3120 Coins";
                    item.desc = "discount";
                    item.price = 9.99F;
                    item.originalPrice = 19.99F;
                    item.discountType = IAPConfig.DiscountType.Dialog_3120__9_99;
                    return item;

                }
            case ID_480_COIN_DISCOUNT: {
                    IAPItem item = new IAPItem();
                    item.id        = ID_480_COIN_DISCOUNT;
                    item.type      = ProductType.Consumable;
                    item.title     = "480 Coins";
                    item.desc      = "100% extra";
                    item.price     = 1.99F;
                    item.originalPrice = 3.98F;
                    item.discountType = IAPConfig.DiscountType.Friday;
                    return item;
                }
        }
        return null;
    }


    /// <summary>
    /// ret refers to shopItemList itself, not a copy. Once the player has bought no-ads, the
    /// remove-ad entry is deleted from the shared list for the rest of the session. Later calls
    /// find nothing to remove, and itemList still keeps that entry.
    /// </summary>
    [Obsolete]
    public static List<IAPItem> GetShopIAPItems()
    {
        bool ad = GameData.HasBoughtNoAd();
        List<IAPItem> ret = shopItemList;
        if (ad)
        {
            int index = -1;
            for (int i = 0;i < ret.Count;++i)
            {
                var item = ret[i];
                if (string.Equals(item.id, ID_REMOVE_AD))
                {
                    index = i;
                    break;

                }
            }
            if (index != -1)
            {
                ret.RemoveAt(index);
            }
        }
        return ret;
    }

    /// <summary>
    /// True only for the three no-ads packs and the remove-ad item. Sale, discount and Friday ids
    /// give false here and in IDWithoutAd.
    /// </summary>
    public static bool IDWithAd(string id)
    {
        if (string.Equals(id, ID_660_COIN_NO_AD) ||
            string.Equals(id, ID_1440_COIN_NO_AD) ||
            string.Equals(id, ID_3120_COIN_NO_AD) ||
            string.Equals(id, ID_REMOVE_AD))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for the four plain coin packs; their no-ads, sale and discount variants are
    /// excluded.
    /// </summary>
    public static bool IDWithoutAd(string id)
    {
        if (string.Equals(id, ID_660_COIN) ||
            string.Equals(id, ID_1440_COIN) ||
            string.Equals(id, ID_3120_COIN) ||
            string.Equals(id, ID_240_COIN))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Covers every pack from 660 up in all three variants, plus both 240 sale ids. Plain 240,
    /// remove-ad and the Friday 480 item are not highlighted.
    /// </summary>
    public static bool ShouldHighlight(string id)
    {
        if (string.Equals(id, ID_660_COIN) ||
            string.Equals(id, ID_1440_COIN) ||
            string.Equals(id, ID_3120_COIN) ||
            string.Equals(id, ID_660_COIN_NO_AD) ||
            string.Equals(id, ID_1440_COIN_NO_AD) ||
            string.Equals(id, ID_3120_COIN_NO_AD) ||
            string.Equals(id, ID_660_COIN_SALE) ||
            string.Equals(id, ID_1440_COIN_SALE) ||
            string.Equals(id, ID_3120_COIN_SALE) ||
            string.Equals(id, ID_240_COIN_SALE) ||
            string.Equals(id, ID_240_COIN_DISCOUNT)
            )
        {
            return true;
        }
        return false;
    }

    public static bool IsRemoveAd(string id)
    {
        return string.Equals(id, ID_REMOVE_AD);
    }

    public static bool HasTagHot(string id)
    {
        return string.Equals(id, ID_660_COIN);
    }

    public static bool HasTagBest(string id)
    {
        return string.Equals(id, ID_3120_COIN);
    }

    private static IAPItem FindItemById(string id)
    {

        // String == compares by value. Find returns the first match in itemList order, or null
        // when no item has the id.
        return itemList.Find(item => item.id == id);
    }


    /// <summary>
    /// Keyed by store product id, holding a symbol-prefixed price string. It stays empty until
    /// InitLocalizedPrice runs.
    /// </summary>
    private static Dictionary<string, string> localizePriceDict = new Dictionary<string, string>();

    /// <summary>
    /// Only these five ISO codes get a symbol. Products priced in any other currency get no entry
    /// in localizePriceDict.
    /// </summary>
    public static Dictionary<string, string> currenyDict = new Dictionary<string, string>();


    /// <summary>
    /// A stored store price wins. Otherwise the catalog price is formatted with the current
    /// culture, for example ID_660_COIN gives "$4.99". An id missing from itemList gives "$0.0".
    /// </summary>
    public static string GetLocalizedPrice(string id)
    {

        if(localizePriceDict.TryGetValue(id, out string ret))
        {
            return ret;

        }
        else
        {
            IAPItem item = FindItemById(id);
            if(item != null)
            {
                return "$" + item.price.ToString();

            }
            else
            {
                return "$0.0";
            }
        }
       
        

    }

    /// <summary>
    /// Does no lookup or currency mapping; it only prefixes "$", so 0.99 gives "$0.99".
    /// </summary>
    public static string GetLocalizedPrice(float price)
    {
        return "$" + price;
      


    }


    /// <summary>
    /// Meant to be called once with the store's product list. A repeated product id makes
    /// Dictionary.Add throw ArgumentException. A product in "GBP" with localized price 4.99 is
    /// stored as "£4.99", while a product in an unmapped currency is skipped.
    /// </summary>
    public static void InitLocalizedPrice(Product[] products)
    {
     
        foreach(var product in products)
        {
            if(currenyDict.TryGetValue(product.metadata.isoCurrencyCode, out string currency))
            {
                localizePriceDict.Add(product.definition.id, currency + product.metadata.localizedPrice.ToString());

            }

        }
    }

}
