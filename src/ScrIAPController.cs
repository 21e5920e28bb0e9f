/*
 * Sets up the Soomla store at start-up and buys items by id. BuyItem looks the id up in the
 * ScrAssetController list for the given product type, starts the billing service in the background
 * and asks StoreInventory to buy it. Any exception message from that request is stored in the
 * static message field. IAP_END stops the service again.
 */
using UnityEngine;
using Soomla.Store;

public class ScrIAPController : MonoBehaviour
{

    #region Instances
    /// <summary>
    /// Copied into the static _debug in Start, so the static members read the same switch.
    /// </summary>
    public bool debug;
    public static bool _debug;
    /// <summary>
    /// Holds the last caught purchase exception message and keeps its previous value when a
    /// purchase call does not throw.
    /// </summary>
    public static string message = " on Events";
    public static bool success = false;
    private static ScrEventHandler myevents;

    public GUIText texter;
    #endregion Instances
    #region Start
    /// <summary>
    /// The store is initialized before the goods count is read, since StoreInfo is only populated
    /// after SoomlaStore.Initialize.
    /// </summary>
    void Start()
    {
        _debug = debug;
        myevents = new ScrEventHandler();
        SoomlaStore.Initialize(new ScrAssetController());
        print("Goods Count : " + StoreInfo.Goods.Count);

    }
    #endregion Start
    #region Buy
    public void BuyItem(string nameId, ProductType type)
    {
        // Stays the literal text "null" when nothing matches or the type is VirtualCurrency, and
        // that text is still passed to BuyItem below; with several matches the last one wins.
        string productId = "null";
        string iapId = string.Empty;
        switch (type)
        {
            case ProductType.VirtualCurrency:
                break;
            case ProductType.VirtualCurrencyPack:
                foreach (VirtualCurrencyPack product in ScrAssetController.virtualCurrencyPacks)
                {
                    if (_debug)
                    {
                        print(product.ItemId);
                    }

                    if (product.ItemId == nameId)
                    {
                        productId = product.ItemId;
                    }

                }
                break;
            case ProductType.SingleUseVG:
                foreach (SingleUseVG product in ScrAssetController.singleUseVGs)
                {
                    if (product.ItemId == nameId)
                    {
                        productId = product.ItemId;
                    }

                }
                break;
            case ProductType.SingleUsePackVG:
                foreach (SingleUsePackVG product in ScrAssetController.singleUsePackVGs)
                {
                    if (product.ItemId == nameId)
                    {
                        productId = product.ItemId;
                    }
                }
                break;
            case ProductType.LifetimeVG:
                foreach (LifetimeVG product in ScrAssetController.lifetimeVGs)
                {
                    if (product.ItemId == nameId)
                    {
                        productId = product.ItemId;
                    }
                }
                break;
            case ProductType.UpgradeVG:
                foreach (UpgradeVG product in ScrAssetController.upgradeVGs)
                {
                    if (product.ItemId == nameId)
                    {
                        productId = product.ItemId;
                    }
                }
                break;
            default:
                break;
        }

        if (_debug)
        {
            print(productId);
        }
        SoomlaStore.StartIabServiceInBg();
        // Exceptions from the purchase request are caught, so a failed purchase only changes
        // message.
        try
        {
            StoreInventory.BuyItem(productId, string.Empty);
        }
        catch (System.Exception ex)
        {
            message = ex.Message;

        }
        if (_debug)
        {
            print(message);
        }

     

    }
    #endregion Buy
    #region Button Calls
    /// <summary>
    /// Refreshes balances from the store, then logs each good's balance when debugging.
    /// </summary>
    public void GetStoreInfo()
    {
        SoomlaStore.RefreshInventory();
        if (_debug)
        {
            foreach (VirtualGood product in StoreInfo.Goods)
            {
                if (_debug)
                {
                    print("VirtualGood : " + product.ItemId + " : " + StoreInventory.GetItemBalance(product.ItemId));
                }
            }
        }

    }

    public static void UpdateInventory()
    {
    }
    #endregion Button Calls
    #region Stop/Start Services
    /// <summary>
    /// Stops the background billing service that BuyItem starts and clears success.
    /// </summary>
    public static void IAP_END()
    {
        SoomlaStore.StopIabServiceInBg();
        success = false;
    }
    #endregion Stop/Start Services
}
