// Stand-in for the Soomla store plug-in (billing): the catalogue comes from the game's
// IStoreAssets, balances live in memory, and the market answers unpaid: every purchase is
// cancelled and no balance grows, unless a test's own call sets testPurchasesSucceed.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem { ProductId = productId, Price = price };
        }
    }

    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        /// <summary>
        /// What one purchase adds to the balance; a lifetime good is owned once.
        /// </summary>
        internal virtual int Give(int balance) { return balance + 1; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUsePackVG : VirtualGood
    {
        public string GoodItemId;
        public int GoodAmount;

        public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            GoodItemId = goodItemId;
            GoodAmount = amount;
        }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }

        internal override int Give(int balance) { return 1; }
    }

    public class UpgradeVG : LifetimeVG
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId)
            : base("Couldn't find a VirtualItem with itemId: " + itemId + ".") { }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
    }

    public static class StoreInfo
    {
        public static List<VirtualGood> Goods = new List<VirtualGood>();
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();

        /// <summary>
        /// Only goods and packs are searched, so a currency's itemId throws
        /// VirtualItemNotFoundException here, and so does a call to GetItemBalance or GiveItem with
        /// it; in Soomla the catalogue also holds the currencies, whose balances can be read and
        /// given.
        /// </summary>
        internal static PurchasableVirtualItem Find(string itemId)
        {
            PurchasableVirtualItem item = Goods.Find(g => g.ItemId == itemId);
            if (item == null) item = CurrencyPacks.Find(p => p.ItemId == itemId);
            if (item == null) throw new VirtualItemNotFoundException(itemId);
            return item;
        }
    }

    public static class SoomlaStore
    {
        public static bool Initialized;
        public static bool IabServiceStarted;
        public static int InventoryRefreshes;
        /// <summary>
        /// The market's answer: false, unpaid, unless a test's own call sets it.
        /// </summary>
        public static bool testPurchasesSucceed;

        /// <summary>
        /// GetCurrencies and GetVersion are never called, so only goods and currency packs enter
        /// this stub's catalogue.
        /// </summary>
        public static bool Initialize(IStoreAssets assets)
        {
            StoreInfo.Goods = new List<VirtualGood>(assets.GetGoods());
            StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
            Initialized = true;
            return true;
        }

        public static void StartIabServiceInBg() { IabServiceStarted = true; }

        public static void StopIabServiceInBg() { IabServiceStarted = false; }

        /// <summary>
        /// Asks the market what the player owns; an unpaid market owns nothing new.
        /// </summary>
        public static void RefreshInventory() { InventoryRefreshes++; }

        /// <summary>
        /// A new start of the game on the device: no handlers, no balances, the market unpaid.
        /// </summary>
        public static void ResetStandIn()
        {
            StoreEvents.OnItemPurchased = delegate { };
            StoreEvents.OnMarketPurchaseCancelled = delegate { };
            StoreEvents.OnUnexpectedStoreError = delegate { };
            StoreInventory.balances.Clear();
            Initialized = IabServiceStarted = testPurchasesSucceed = false;
            InventoryRefreshes = 0;
        }
    }

    public static class StoreInventory
    {
        internal static Dictionary<string, int> balances = new Dictionary<string, int>();

        public static void BuyItem(string itemId, string payload)
        {
            PurchasableVirtualItem item = StoreInfo.Find(itemId);
            if (!SoomlaStore.Initialized || !SoomlaStore.IabServiceStarted)
            {
                StoreEvents.OnUnexpectedStoreError(0);
                return;
            }
            // In this stub the cancel, error and purchase events fire before BuyItem returns; in
            // Soomla the result of a market purchase comes back later, through the store's
            // callbacks.
            if (!SoomlaStore.testPurchasesSucceed)
            {
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            // Here a currency pack or a SingleUsePackVG only raises its own balance by one; in
            // Soomla, buying a pack adds CurrencyAmount to the balance of CurrencyItemId, and a
            // SingleUsePackVG adds GoodAmount to GoodItemId.
            balances[itemId] = item.Give(GetItemBalance(itemId));
            StoreEvents.OnItemPurchased(item, payload);
        }

        public static int GetItemBalance(string itemId)
        {
            StoreInfo.Find(itemId);
            int balance;
            return balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        public static void GiveItem(string itemId, int amount)
        {
            balances[itemId] = GetItemBalance(itemId) + amount;
        }
    }
}
