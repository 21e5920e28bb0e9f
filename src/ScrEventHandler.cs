using Soomla.Store;

/// <summary>
/// Listens to the store: a bought car opens in the garage; every answer is kept in
/// ScrIAPController.message.
/// </summary>
public class ScrEventHandler
{
    public ScrEventHandler()
    {
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        ScrIAPController.success = true;
        ScrIAPController.message = pvi.ItemId + " purchased";
        // OpenCar matches by itemId, so goods that are not cars open nothing.
        ScrChracterManager.instance.OpenCar(pvi.ItemId);
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        ScrIAPController.success = false;
        ScrIAPController.message = pvi.ItemId + " purchase cancelled";
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        ScrIAPController.success = false;
        ScrIAPController.message = "store error " + errorCode;
    }
}
