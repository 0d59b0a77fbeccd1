// Stand-in for the Soomla Store (billing) and Soomla Profile (sign-in) plug-ins. Billing answers unpaid: BuyItem
// completes no purchase; only a test's own call to StoreEvents.RaiseMarketPurchase raises OnMarketPurchase.
// Sign-in signs in a local profile for the provider asked, its id, email and avatar link from the settings
// GAME_PROFILE_ID, GAME_PROFILE_EMAIL and GAME_PROFILE_AVATAR.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
    public class Reward
    {
        public string ID, Name;
        protected Reward(string id, string name) { ID = id; Name = name; }
    }
    public class BadgeReward : Reward { public BadgeReward(string id, string name) : base(id, name) { } }
}

namespace Soomla.Store
{
    public abstract class PurchaseType { }
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId; public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;
        protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }
    public class VirtualCurrency : VirtualItem { public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { } }
    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
    }
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount; public string CurrencyItemId;
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }
    public abstract class VirtualGood : PurchasableVirtualItem { protected VirtualGood(string n, string d, string id, PurchaseType p) : base(n, d, id, p) { } }
    public class EquippableVG : VirtualGood { public EquippableVG(string n, string d, string id, PurchaseType p) : base(n, d, id, p) { } }
    public class UpgradeVG : VirtualGood { public UpgradeVG(string n, string d, string id, PurchaseType p) : base(n, d, id, p) { } }
    public class VirtualCategory { public string Name; public List<string> GoodItemIds = new List<string>(); }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualItemNotFoundException : Exception { public VirtualItemNotFoundException(string id) : base("Virtual item not found: " + id) { } }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action OnBillingNotSupported = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<string> OnUnexpectedErrorInStore = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action OnIabServiceStarted = delegate { };
        public static Action OnIabServiceStopped = delegate { };

        /// <summary>What the market would say after a paid purchase. Nothing here calls it: only a test's own call.</summary>
        public static void RaiseMarketPurchase(string itemId, string payload, string orderId)
        {
            OnMarketPurchase(StoreInventory.Find(itemId), payload, new Dictionary<string, string> { { "orderId", orderId } });
        }
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets s_Assets;
        public static bool Initialized { get { return s_Assets != null; } }
        public static void Initialize(IStoreAssets assets) { s_Assets = assets; StoreEvents.OnSoomlaStoreInitialized(); }
        /// <summary>
        /// The service is not started here: OnIabServiceStarted is raised at once, with nothing
        /// behind it.
        /// </summary>
        public static void StartIabServiceInBg() { StoreEvents.OnIabServiceStarted(); }
        public static void StopIabServiceInBg() { StoreEvents.OnIabServiceStopped(); }
    }

    public static class StoreInventory
    {
        internal static PurchasableVirtualItem Find(string itemId)
        {
            // Only currency packs and goods are searched, packs first, and the first item with
            // that id wins; before SoomlaStore.Initialize there are no assets, so every id throws
            // VirtualItemNotFoundException.
            PurchasableVirtualItem item = SoomlaStore.s_Assets == null ? null
                : SoomlaStore.s_Assets.GetCurrencyPacks().Cast<PurchasableVirtualItem>().Concat(SoomlaStore.s_Assets.GetGoods()).FirstOrDefault(i => i.ItemId == itemId);
            if (item == null) throw new VirtualItemNotFoundException(itemId);
            return item;
        }

        /// <summary>The market is not here: the purchase starts and is cancelled, unpaid.</summary>
        public static void BuyItem(string itemId, string payload)
        {
            PurchasableVirtualItem item = Find(itemId);
            Debug.Log("Billing stand-in: " + itemId + " not paid");
            StoreEvents.OnMarketPurchaseStarted(item);
            StoreEvents.OnMarketPurchaseCancelled(item);
        }
    }
}

namespace Soomla.Profile
{
    public sealed class Provider
    {
        public static readonly Provider FACEBOOK = new Provider("facebook");
        public static readonly Provider GOOGLE = new Provider("google");
        readonly string m_Name;
        Provider(string name) { m_Name = name; }
        public override string ToString() { return m_Name; }
    }

    public class UserProfile
    {
        public Provider Provider;
        public string ProfileId = "", Email = "", AvatarLink = "", FirstName = "", LastName = "", Username = "";
    }

    public static class ProfileEvents
    {
        public static Action<UserProfile, string> OnLoginFinished = delegate { };
        public static Action<Provider> OnLogoutFinished = delegate { };
        public static Action OnSoomlaProfileInitialized = delegate { };
        public static Action<Provider, string> OnLoginStarted = delegate { };
        public static Action<Provider, string, string> OnLoginFailed = delegate { };
    }

    public static class SoomlaProfile
    {
        static readonly Dictionary<Provider, UserProfile> s_Profiles = new Dictionary<Provider, UserProfile>();

        public static void Initialize() { ProfileEvents.OnSoomlaProfileInitialized(); }

        /// <summary>
        /// The reward argument is never used, so signing in grants nothing, and sign-in cannot fail
        /// here: OnLoginFailed is never raised, and OnLoginStarted and OnLoginFinished both fire
        /// within this one call.
        /// </summary>
        public static void Login(Provider provider, string payload, Soomla.Reward reward)
        {
            ProfileEvents.OnLoginStarted(provider, payload);
            UserProfile p = new UserProfile
            {
                Provider = provider,
                ProfileId = Setting("GAME_PROFILE_ID", provider + "-" + SystemInfo.deviceUniqueIdentifier),
                Email = Setting("GAME_PROFILE_EMAIL", ""),
                AvatarLink = Setting("GAME_PROFILE_AVATAR", ""),
            };
            s_Profiles[provider] = p;
            ProfileEvents.OnLoginFinished(p, payload);
        }

        public static void Logout(Provider provider)
        {
            s_Profiles.Remove(provider);
            ProfileEvents.OnLogoutFinished(provider);
        }

        public static bool IsLoggedIn(Provider provider) { return s_Profiles.ContainsKey(provider); }

        public static UserProfile GetStoredUserProfile(Provider provider)
        {
            UserProfile p;
            return s_Profiles.TryGetValue(provider, out p) ? p : null;
        }

        static string Setting(string name, string dflt) { string s = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(s) ? dflt : s; }
    }
}

/// <summary>Stand-in for the Facebook SDK's login state: Facebook sign-in goes through the Soomla Profile stand-in.</summary>
public static class FB
{
    public static bool IsLoggedIn { get { return Soomla.Profile.SoomlaProfile.IsLoggedIn(Soomla.Profile.Provider.FACEBOOK); } }
}
