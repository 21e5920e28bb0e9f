/*
 * Hands the Soomla store its catalogue through IStoreAssets, from static arrays that are built
 * once when the class loads. Currencies, currency packs and upgrades are empty. GetGoods joins the
 * single-use goods, the packs and the lifetime goods into one array, and the Car helper builds
 * each garage car's lifetime good. GetVersion gives a fixed 1.
 */
using Soomla.Store;

/// <summary>
/// The store's catalogue: a lifetime good for each car that is bought in the garage (the cars'
/// itemId), and the shop goods that ScrGameData keeps.
/// </summary>
public class ScrAssetController : IStoreAssets
{
    public static VirtualCurrency[] virtualCurrencies = { };
    public static VirtualCurrencyPack[] virtualCurrencyPacks = { };
    public static SingleUseVG[] singleUseVGs =
    {
        new SingleUseVG("Shield", "Protects the car for one run", "shield", new PurchaseWithMarket("shield", 0.99)),
        new SingleUseVG("Time Shift", "Slows time for a moment", "timeshift", new PurchaseWithMarket("timeshift", 0.99)),
    };
    /// <summary>
    /// Each pack refers to a single-use good by its item id, here "timeshift", and carries an
    /// amount of 15 or 30, so this id must stay equal to the Time Shift good's item id above.
    /// </summary>
    public static SingleUsePackVG[] singleUsePackVGs =
    {
        new SingleUsePackVG("timeshift", 15, "15 Time Shifts", "", "timeshift15", new PurchaseWithMarket("timeshift15", 1.99)),
        new SingleUsePackVG("timeshift", 30, "30 Time Shifts", "", "timeshift30", new PurchaseWithMarket("timeshift30", 2.99)),
    };
    /// <summary>
    /// When a purchase succeeds, ScrEventHandler passes the good's item id to
    /// ScrChracterManager.OpenCar, so car_0 to car_7 are the values OpenCar receives for these
    /// cars.
    /// </summary>
    public static LifetimeVG[] lifetimeVGs =
    {
        Car("car_0", 0.99), Car("car_1", 0.99), Car("car_2", 1.99), Car("car_3", 1.99),
        Car("car_4", 2.99), Car("car_5", 2.99), Car("car_6", 3.99), Car("car_7", 3.99),
        new LifetimeVG("No Ads", "Removes the ads", "noAds", new PurchaseWithMarket("noAds", 1.99)),
        new LifetimeVG("Premium", "Premium pack", "premium01", new PurchaseWithMarket("premium01", 4.99)),
        new LifetimeVG("Patterns", "All camo patterns", "patternPack01", new PurchaseWithMarket("patternPack01", 1.99)),
        new LifetimeVG("All Cars", "Every car", "carsPack01", new PurchaseWithMarket("carsPack01", 9.99)),
    };
    public static UpgradeVG[] upgradeVGs = { };

    /// <summary>
    /// The one itemId string is used as the good's name, its item id and its market product id, and
    /// every car gets the same description.
    /// </summary>
    static LifetimeVG Car(string itemId, double price)
    {
        return new LifetimeVG(itemId, "A car of the garage", itemId, new PurchaseWithMarket(itemId, price));
    }

    public int GetVersion()
    {
        return 1;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return virtualCurrencies;
    }

    /// <summary>
    /// Builds a new list on each call, in the order single-use goods, packs, lifetime goods, then
    /// upgrades, which adds nothing while upgradeVGs is empty.
    /// </summary>
    public VirtualGood[] GetGoods()
    {
        System.Collections.Generic.List<VirtualGood> goods = new System.Collections.Generic.List<VirtualGood>();
        goods.AddRange(singleUseVGs);
        goods.AddRange(singleUsePackVGs);
        goods.AddRange(lifetimeVGs);
        goods.AddRange(upgradeVGs);
        return goods.ToArray();
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return virtualCurrencyPacks;
    }
}
