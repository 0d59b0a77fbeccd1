/*
 * Starts Soomla Store with MyStoreAssets after subscribing handlers to its store events. Only a
 * market purchase does real work: it passes the item ID, order ID and payload to
 * StoreManager.BuyItem. The IAB service start and stop handlers print a line. The other handlers
 * are empty, so those events are received but ignored.
 */
using System;
using UnityEngine;
using Soomla.Store;
public class InAppManager : MonoBehaviour
{
    void Start()
    {
        // Subscribing before Initialize lets events raised once initialization runs reach the
        // handlers.
        EventHandler();
        SoomlaStore.Initialize(new MyStoreAssets());
    }

    /// <summary>
    /// Public and additive. Each extra call subscribes every handler again, so each event would
    /// then run that handler once per call.
    /// </summary>
    public void EventHandler()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;
    }
    #region Soomla
    

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload,
           System.Collections.Generic.Dictionary<string, string> extra)
    {
        print("onMarketPurchase");
        string test = string.Empty;
        // TryGetValue sets test to null when the extra data has no orderId key, and BuyItem then
        // receives null.
        extra.TryGetValue("orderId", out test);
        UnityEngine.MonoBehaviour.print("orderId:" + test);
        StoreManager.instance.BuyItem( pvi.ItemId ,test , payload);
    }
    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
    }
    public  void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
    }
    public  void onGoodEquipped(EquippableVG good)
    {
    }
    public  void onGoodUnequipped(EquippableVG good)
    {
    }
    public  void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {
    }
    public  void onBillingSupported()
    {
    }
    public  void onBillingNotSupported()
    {
    }
    public  void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }
    public  void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }
    public  void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
    }
    public  void onUnexpectedErrorInStore(string message)
    {
    }
    public  void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
    }
    public  void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
    }

    public  void onRestoreTransactionsStarted()
    {
    }
    public  void onRestoreTransactionsFinished(bool success)
    {
    }
    public  void onSoomlaStoreInitialized()
    {
    }

    public  void onIabServiceStarted()
    {
        UnityEngine.MonoBehaviour.print("onIabServiceStarted");
    }
    public  void onIabServiceStopped()
    {
        UnityEngine.MonoBehaviour.print("onIabServiceStopped");
    }

    #endregion
}
