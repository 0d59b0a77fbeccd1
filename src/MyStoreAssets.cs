using Soomla.Store;

/**
 * MyStoreAssets is an implementation of IStoreAssets.
 * 
 * It gives the Soomla engine all the initialization data it needs
 * to operate properly.
 * 	
 */
public class MyStoreAssets : IStoreAssets
{

    /** Static Final Members **/

    public const string DIA_CURRENCY_ITEM_ID = "Dia_Item";

    /// <summary>
    /// These are the marketplace product IDs and must match the products set up there. They do not
    /// follow pack size: the 1000 pack is dm7.
    /// </summary>
    public const string DIA30_PACK_PRODUCT_ID = "dm1";
    public const string DIA165_PACK_PRODUCT_ID = "dm2";
    public const string DIA345_PACK_PRODUCT_ID = "dm3";
    public const string DIA900_PACK_PRODUCT_ID = "dm4";
    public const string DIA1875_PACK_PRODUCT_ID = "dm5";
    public const string DIA3900_PACK_PRODUCT_ID = "dm6";
    public const string DIA1000_PACK_PRODUCT_ID = "dm7";

    //기획대로
    public const string DIA30_PACK_ITEM_ID = "Dia_30";
    /// <summary>
    /// These are Soomla item IDs, kept apart from the market product IDs above. Each pack below
    /// pairs one of each.
    /// </summary>
    public const string DIA165_PACK_ITEM_ID = "Dia_165";
    public const string DIA345_PACK_ITEM_ID = "Dia_345";
    public const string DIA900_PACK_ITEM_ID = "Dia_900";
    public const string DIA1875_PACK_ITEM_ID = "Dia_1875";
    public const string DIA3900_PACK_ITEM_ID = "Dia_3900";
    public const string DIA1000_PACK_ITEM_ID = "Dia_1000";

    /** Currencies **/
    public static VirtualCurrency DIA_CURRENCY = new VirtualCurrency(
        "Dia",                               // Name
        "Dia buy item",                      // Description
        DIA_CURRENCY_ITEM_ID                      // Item ID
    );

    /// <summary>
    /// Every pack credits DIA_CURRENCY_ITEM_ID, which must stay listed in GetCurrencies. Rates rise
    /// with pack size, from 30 / 0.99 ≈ 30.3 Dia per unit of price here to 3900 / 59.99 ≈ 65.0 for
    /// the largest size.
    /// </summary>
    public static VirtualCurrencyPack DIA30_PACK = new VirtualCurrencyPack(
                "30 Dia",                                  // Name
                "Test refund of an item",                       // Description
        DIA30_PACK_ITEM_ID,                                // Item ID
        30,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
                                                        new PurchaseWithMarket(DIA30_PACK_PRODUCT_ID, 0.99)
    // The marketplace asset's productId is in PurchaseType field
    );

    public static VirtualCurrencyPack DIA165_PACK = new VirtualCurrencyPack(
        "165 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA165_PACK_ITEM_ID,                                // Item ID
        165,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA165_PACK_PRODUCT_ID, 4.99)
    // The marketplace asset's productId is in PurchaseType field
    );

    public static VirtualCurrencyPack DIA345_PACK = new VirtualCurrencyPack(
        "345 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA345_PACK_ITEM_ID,                                // Item ID
        345,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA345_PACK_PRODUCT_ID, 9.99)
    // The marketplace asset's productId is in PurchaseType field
    );

    public static VirtualCurrencyPack DIA900_PACK = new VirtualCurrencyPack(
        "900 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA900_PACK_ITEM_ID,                                // Item ID
        900,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA900_PACK_PRODUCT_ID, 19.99)
    // The marketplace asset's productId is in PurchaseType field
    );

    public static VirtualCurrencyPack DIA1875_PACK = new VirtualCurrencyPack(
        "1875 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA1875_PACK_ITEM_ID,                                // Item ID
        1875,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA1875_PACK_PRODUCT_ID, 39.99)
    // The marketplace asset's productId is in PurchaseType field
    );

    public static VirtualCurrencyPack DIA3900_PACK = new VirtualCurrencyPack(
        "3900 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA3900_PACK_ITEM_ID,                                // Item ID
        3900,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA3900_PACK_PRODUCT_ID, 59.99)
    // The marketplace asset's productId is in PurchaseType field
    );
    
    /// <summary>
    /// Declared last but returned first by GetCurrencyPacks. At 14.99 it gives 1000 / 14.99 ≈ 66.7
    /// Dia per unit of price.
    /// </summary>
    public static VirtualCurrencyPack DIA1000_PACK = new VirtualCurrencyPack(
        "1000 Dia",                                  // Name
        "Test refund of an item",                       // Description
        DIA1000_PACK_ITEM_ID,                                // Item ID
        1000,                                           // Number of currencies in the pack
        DIA_CURRENCY_ITEM_ID,                      // ID of the currency associated with this pack
        new PurchaseWithMarket(DIA1000_PACK_PRODUCT_ID, 14.99)
    // The marketplace asset's productId is in PurchaseType field
    );
    /**
	 * @see IStoreAssets#getVersion()
	 */
    public int GetVersion()
    {
        // Raise this whenever the currency or packs change, so Soomla replaces the asset data it
        // stored for an earlier version.
        return 3;
    }

    /** IStoreAssets Implementation **/

    /**
	 * @see IStoreAssets#getCurrencies()
	 */
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { DIA_CURRENCY };
    }

    /**
	 * @see IStoreAssets#getGoods()
	 */
    public VirtualGood[] GetGoods()
    {
        // Returns empty arrays rather than null, because this store defines no virtual goods and
        // no categories.
        return new VirtualGood[0];
    }

    /**
	 * @see IStoreAssets#getCurrencyPacks()
	 */
    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // Only packs listed here are registered with the store, and all seven share the single Dia
        // currency.
        return new VirtualCurrencyPack[] { DIA1000_PACK, DIA30_PACK, DIA165_PACK, DIA345_PACK, DIA900_PACK, DIA1875_PACK, DIA3900_PACK };
    }

    /**
	 * @see IStoreAssets#getCategories()
	 */
    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[]{};
    }
}
