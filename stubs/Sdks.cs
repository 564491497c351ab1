// Stand-ins for the SDKs that the game's scripts name: Cinemachine's camera, the GameAnalytics
// analytics service (logs each event), the IronSource ad service (logs the ads it "shows") and
// placeholders for DOTween, Adjust and OneSignal, which the scripts only name in using lines.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail,
    }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus status, string progression) =>
            Debug.Log("GameAnalytics: progression " + status + " " + progression);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score) =>
            Debug.Log("GameAnalytics: progression " + status + " " + progression + " " + score);

        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: design " + eventName);

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
            Debug.Log("GameAnalytics: business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
    }
}

/// <summary>The ad service: an interstitial is ready once loaded and is used up when shown.</summary>
public class IronSource
{
    bool interstitialReady;

    public static IronSource Agent { get; internal set; } = new IronSource();

    public bool isInterstitialReady() => interstitialReady;

    public void loadInterstitial()
    {
        interstitialReady = true;
        Debug.Log("IronSource: interstitial loaded");
    }

    public void showInterstitial()
    {
        Debug.Log(interstitialReady ? "IronSource: interstitial shown" : "IronSource: no interstitial ready");
        interstitialReady = false;
    }

    public void loadBanner() => Debug.Log("IronSource: banner shown");

    public void destroyBanner() => Debug.Log("IronSource: banner destroyed");
}

namespace DG.Tweening
{
    internal static class TweeningPlaceholder
    {
    }
}

namespace com.adjust.sdk
{
    internal static class AdjustPlaceholder
    {
    }
}

namespace OneSignalPush.MiniJSON
{
    internal static class MiniJsonPlaceholder
    {
    }
}
