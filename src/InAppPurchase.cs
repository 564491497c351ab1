/*
 * Sets up Unity IAP with one consumable and two non-consumable products when Start runs. The
 * IStoreListener callbacks report the result, and OnInitialized caches the store controller and
 * extension provider in static fields that every later buy or restore checks first. Each Buy
 * method passes a product ID to BuyProductID, which hands the product to the controller only when
 * it exists and is available. The store then reports the outcome through ProcessPurchase or
 * OnPurchaseFailed. ProcessPurchase matches the product ID with an ordinal comparison and applies
 * the reward through the GameManager singleton, so that singleton must already exist when a
 * purchase is delivered.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;
using SelroZa;

public class InAppPurchase : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so every instance sees the same store state; it stays null until OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static Action<bool> purchaseCallback;

    public static string PRODUCT_PREMIUM_COINS_1 = "com.zaltavel.helixdunk.premiumcoins_1";
    public static string PRODUCT_NO_ADS = "com.zaltavel.helixdunk.noads";
    public static string PRODUCT_SPECIAL_NO_ADS = "com.zaltavel.helixdunk.special";
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    // Start is called before the first frame update
    void Start()
    {
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCT_PREMIUM_COINS_1, ProductType.Consumable);
        builder.AddProduct(PRODUCT_SPECIAL_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);
        // Initialization is asynchronous and its result arrives in OnInitialized or
        // OnInitializeFailed. Until then IsInitialized stays false, so calling
        // InitializePurchasing again starts another attempt.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // OnInitialized sets both references together, so if either is null the store is not
        // ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy_PRODUCT_PREMIUM_COINS_1()
    {
        Debug.Log("kupu product 1");
        BuyProductID(PRODUCT_PREMIUM_COINS_1);
    }

    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NO_ADS);
    }

    public void BuySpecialNoAds()
    {
        BuyProductID(PRODUCT_SPECIAL_NO_ADS);
    }

    public void BuySubscription()
    {
    }

    private void BuyProductID(string productId)
    {
        // Before initialization the purchase is refused and only logged; nothing is queued to run
        // later.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // WithID gives null for an ID missing from the configuration built in
            // InitializePurchasing. A product the store marks unavailable is refused as well.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        // Restore is issued only on iPhone and macOS players; on other platforms this method does
        // nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("storelog:: RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returning Complete marks the transaction as finished, so the store does not deliver it
    /// again. An ID that matches none of the three branches still completes, but grants nothing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_PREMIUM_COINS_1, StringComparison.Ordinal))
        {
            Debug.Log("you just bought premiumCoins");
            int coins = 10000;
            GameManager._theGamemanagerInstance.AddPremiumCoins(coins);
            // GameAnalytics takes the amount in cents, so 999 records 9.99 USD.
            GameAnalytics.NewBusinessEvent("USD", 999, "premiumCoins", "PRODUCT_PREMIUM_COINS_1", "Shop");
            GameManager._theGamemanagerInstance.BoughtCoins();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            // Writing the flag to PlayerPrefs lets LoadGameData read noads back on the next
            // launch.
            PlayerPrefs.SetInt("noads", 1);
            GameAnalytics.NewBusinessEvent("USD", 300, "noads", "noads", "Shop");
            Debug.Log("noads bought");
            GameManager._theGamemanagerInstance.noads = 1;
            GameManager._theGamemanagerInstance.noAdsButtonAndroid.SetActive(false);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_SPECIAL_NO_ADS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("noads", 1);
            GameAnalytics.NewBusinessEvent("USD", 100, "noads", "noads", "Shop");
            Debug.Log("noads SPECIAL bought");
            GameManager._theGamemanagerInstance.noads = 1;
            // The special product removes ads like PRODUCT_NO_ADS and also adds 5000 premium
            // coins.
            int bonusCoins = 5000;
            GameManager._theGamemanagerInstance.AddPremiumCoins(bonusCoins);
            GameManager._theGamemanagerInstance.noAdsButtonAndroid.SetActive(false);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID rather than the product ID.
        Debug.Log(string.Format("storelog:: OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
