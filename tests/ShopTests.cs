/*
 * Exercises the shop, in-app purchases and interstitial scheduling through GameManager and the
 * InAppPurchase component, checking coins, PlayerPrefs, visible objects and log lines. Purchases
 * are declined unless UnityPurchasing.ApproveNextPurchaseForTest is called just before. ShownAt
 * reads the ad counter, loads an interstitial, starts a game, clears the log and calls
 * timeToShowAdsCounter. It records the counter value whenever an interstitial then shows.
 */
using System.Collections.Generic;
using System.Linq;
using SelroZa;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopScreenTakesTheBannerAwayAndMainScreenBringsItBackUnlessNoAdsIsOwned()
    {
        var game = Launch.Game();
        // Opening the shop hides the main screen and no-ads button and destroys the banner;
        // MainScreen brings both back.
        game.ShowShop();
        Assert.True(Launch.Shows("shopScreen") && Launch.Shows("buttonEarnStars"));
        Assert.False(Launch.Shows("mainScreen") || Launch.Shows("noAdsButtonAndroid"));
        Assert.True(Launch.Logged("IronSource: banner destroyed"));

        game.MainScreen();
        Assert.False(Launch.Shows("shopScreen"));
        Assert.True(Launch.Shows("mainScreen") && Launch.Shows("noAdsButtonAndroid"));
        Assert.True(Launch.Logged("IronSource: banner shown"));

        EngineHost.Log.Clear();
        // Once noads is owned, MainScreen shows neither a banner nor the no-ads button.
        game.noads = 1;
        game.MainScreen();
        Assert.False(Launch.Logged("IronSource: banner shown") || Launch.Shows("noAdsButtonAndroid"));
    }

    [Fact]
    public void BuyingABallTakesItsPriceAndSpawnsIt()
    {
        var game = Launch.Game();
        game.AddPremiumCoins(1500);
        // Ball 1 costs 1000: 1500 − 1000 leaves 500, which is saved and shown, and the ball is
        // spawned.
        game.BuyNewBall(1);
        Assert.Equal(500, game.premiumCoins);
        Assert.Equal("500", game.premiumCoinsCountText.text);
        Assert.Equal(500, PlayerPrefs.GetInt("premiumCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameBallsBought1"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameBalls"));
        Assert.Equal("ball1(Clone)", game._setupGameManager.createdPlayer.name);

        // Ball 2 costs more than the 500 left, so nothing is taken, bought or switched.
        game.BuyNewBall(2);
        Assert.Equal(500, game.premiumCoins);
        Assert.Equal(0, PlayerPrefs.GetInt("gameBallsBought2"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameBalls"));
    }

    [Fact]
    public void StarsBuyNoAdsOnlyWhenThereAreEnough()
    {
        var game = Launch.Game();
        game.AddPremiumCoins(9999);
        // 9999 stars are one short of the 10000 price, so the shop opens on the earn-stars panel
        // instead.
        game.NoAdsAndroid();
        Assert.Equal(0, game.noads);
        Assert.True(Launch.Shows("shopScreen") && Launch.Shows("earnStars"));

        // At exactly 10000 the purchase goes through and spends every star.
        game.AddPremiumCoins(1);
        game.NoAdsAndroid();
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.Equal(0, game.premiumCoins);
        Assert.False(Launch.Shows("noAdsButtonAndroid"));
        Assert.True(Launch.Logged("GameAnalytics: business ADS 3 noads noads StarsShop"));
    }

    [Fact]
    public void OfferAndStarPanels()
    {
        var game = Launch.Game();
        game.ShowSpecialOffer();
        Assert.True(Launch.Shows("shopScreen") && Launch.Shows("specialOfferPanel"));
        game.EarnStars();
        Assert.True(Launch.Shows("earnedStars") && !Launch.Shows("earnStars"));
        game.BoughtCoins();
        Assert.True(Launch.Shows("boughtCoins") && !Launch.Shows("buyCoins"));
        game.AddPremiumCoins(30);
        game.RemovePremiumCoins(10);
        Assert.Equal("20", game.premiumCoinsCountText.text);
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        var game = Launch.Game();
        Assert.True(Launch.Logged("OnInitialized: PASS"));
        // Without approval, all three purchases are declined and grant neither stars nor no-ads.
        game._inAppPurchase.Buy_PRODUCT_PREMIUM_COINS_1();
        game._inAppPurchase.BuyNoAds();
        game._inAppPurchase.BuySpecialNoAds();
        Assert.Equal(3, EngineHost.Log.Count(l => l.Contains("OnPurchaseFailed") && l.Contains("PaymentDeclined")));
        Assert.Equal(0, game.premiumCoins);
        Assert.Equal(0, game.noads);
        Assert.True(Launch.Shows("noAdsButtonAndroid"));

        game._inAppPurchase.RestorePurchases();
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("RestorePurchases"));
    }

    [Theory]
    [InlineData("coins", 10000, 0, "USD 999 premiumCoins")]
    [InlineData("noads", 0, 1, "USD 300 noads")]
    [InlineData("special", 5000, 1, "USD 100 noads")]
    public void ApprovedPurchasesGrantTheirProduct(string product, int stars, int noads, string business)
    {
        var game = Launch.Game();
        // Coins grant 10000 stars; no-ads grants only the flag; the special offer grants 5000
        // stars and the flag. Each purchase logs its own business event.
        UnityPurchasing.ApproveNextPurchaseForTest();
        if (product == "coins") game._inAppPurchase.Buy_PRODUCT_PREMIUM_COINS_1();
        if (product == "noads") game._inAppPurchase.BuyNoAds();
        if (product == "special") game._inAppPurchase.BuySpecialNoAds();
        Assert.Equal(stars, game.premiumCoins);
        Assert.Equal(noads, PlayerPrefs.GetInt("noads"));
        Assert.Equal(noads == 0, Launch.Shows("noAdsButtonAndroid"));
        Assert.Equal(product == "coins", Launch.Shows("boughtCoins") && !Launch.Shows("buyCoins"));
        Assert.True(Launch.Logged("GameAnalytics: business " + business));
    }

    [Fact]
    public void BuyingBeforeInitialisingOrAnUnknownProductBuysNothing()
    {
        var game = Launch.Game();
        string noAds = InAppPurchase.PRODUCT_NO_ADS;
        // An id the store does not know is swapped in and restored right after, since
        // PRODUCT_NO_ADS is static and later tests need the real one.
        InAppPurchase.PRODUCT_NO_ADS = "unknown";
        UnityPurchasing.ApproveNextPurchaseForTest();
        game._inAppPurchase.BuyNoAds();
        InAppPurchase.PRODUCT_NO_ADS = noAds;
        Assert.True(Launch.Logged("BuyProductID: FAIL. Not purchasing product"));

        game = Launch.Game();
        // Clearing the static store controller after launch makes the purchase find the store not
        // initialised.
        typeof(InAppPurchase).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        UnityPurchasing.ApproveNextPurchaseForTest();
        game._inAppPurchase.BuyNoAds();
        Assert.True(Launch.Logged("BuyProductID FAIL. Not initialized."));
        Assert.Equal(0, game.noads);
    }

    /// <summary>The counter values at which an interstitial showed, over the calls after the first.</summary>
    static List<int> ShownAt(GameManager game, int calls)
    {
        var shown = new List<int>();
        for (int i = 0; i < calls; i++)
        {
            // Read before the call, so the recorded value is the one the call saw.
            int counter = game.timeToShowAds;
            IronSource.Agent.loadInterstitial();
            game.StartGame();
            // Cleared after StartGame so that only this call's log lines decide whether an ad
            // showed.
            EngineHost.Log.Clear();
            game.timeToShowAdsCounter();
            if (Launch.Logged("IronSource: interstitial shown")) shown.Add(counter);
        }
        return shown;
    }

    [Fact]
    public void AfterTheFirstLevelEverInterstitialsAreDueOnTheCounterSchedule()
    {
        var game = Launch.Game();
        game.StartGame();
        IronSource.Agent.loadInterstitial();
        // The first completion ever sets firstad and shows no ad, even with one loaded.
        game.CompleteLevel();
        EngineHost.Run(2.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("firstad"));
        Assert.False(Launch.Logged("IronSource: interstitial shown"));

        // Over 20 calls, an interstitial shows when the counter reads 2, 4, 7, 10, 13 and 16,
        // after which the schedule starts again at 2.
        Assert.Equal(new List<int> { 2, 4, 7, 10, 13, 16, 2 }, ShownAt(game, 20));
        game.StartGame();
        IronSource.Agent.loadInterstitial();
        // A due counter with a loaded ad shows it and pauses the game with time stopped.
        game.timeToShowAds = 4;
        game.timeToShowAdsCounter();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.isPaused);
    }

    [Fact]
    public void DueInterstitialIsLoadedWhenNoneIsReadyAndSkippedWithNoAdsOrAtLevelSix()
    {
        var game = Launch.Game();
        PlayerPrefs.SetInt("firstad", 1);
        game.StartGame();
        game.timeToShowAds = 2;
        // Due at 2 with nothing loaded, the call loads an interstitial and leaves the game
        // running.
        game.timeToShowAdsCounter();
        Assert.True(IronSource.Agent.isInterstitialReady());
        Assert.False(game.isPaused);

        game.playerLevel = 6;
        game.timeToShowAds = 2;
        // At level 6 the call pauses the game, yet the loaded interstitial is still ready
        // afterwards.
        game.timeToShowAdsCounter();
        Assert.True(game.isPaused);
        Assert.True(IronSource.Agent.isInterstitialReady());

        game.playerLevel = 1;
        game.noads = 1;
        // With noads owned, 17 calls show nothing.
        Assert.Empty(ShownAt(game, 17));
    }

    [Fact]
    public void EveryOtherDeathShowsAnInterstitialUnlessNoAdsIsOwned()
    {
        var game = Launch.Game();
        game.StartGame();
        IronSource.Agent.loadInterstitial();
        // The first death leaves the loaded ad waiting; the second shows it and pauses.
        game.timeToShowAdsCounterDeath();
        Assert.True(IronSource.Agent.isInterstitialReady());
        game.timeToShowAdsCounterDeath();
        Assert.True(Launch.Logged("IronSource: interstitial shown"));
        Assert.True(game.isPaused);

        game.noads = 1;
        IronSource.Agent.loadInterstitial();
        // With noads owned, two deaths leave the loaded ad unshown.
        game.timeToShowAdsCounterDeath();
        game.timeToShowAdsCounterDeath();
        Assert.True(IronSource.Agent.isInterstitialReady());
    }

    [Fact]
    public void LaunchShowsTheNoAdsButtonOnlyWhileNoAdsIsNotOwned()
    {
        string prefs = Launch.NewPrefs();
        Launch.Game(prefs);
        Assert.True(Launch.Shows("noAdsButtonAndroid"));
        PlayerPrefs.SetInt("noads", 1);
        PlayerPrefs.Save();
        // The relaunch reads noads from the saved prefs and hides the button.
        Launch.Game(prefs);
        Assert.False(Launch.Shows("noAdsButtonAndroid"));
    }
}
