// Stand-in for the publisher's native SDK bridge (global static class Platform): ads, analytics,
// remote A/B switches, toasts, vibration, rating, notifications. Everything is local: each call
// writes a log line, and the A/B switches GetVersionNN read the environment variable
// PLATFORM_VERSIONNN (an int, default 0) on every call.
using System;

public static class Platform
{
    // The six store packs shown by DialogPurchase (coins given, display price).
    public static int[] coinCount = { 500, 1200, 2600, 5500, 12000, 30000 };
    public static string[] priceStr = { "$0.99", "$1.99", "$3.99", "$7.99", "$14.99", "$29.99" };

    static bool notificationOn = true;

    static void Log(string s) { UnityEngine.Debug.Log("[Platform] " + s); }

    static int Setting(int n)
    {
        string v = Environment.GetEnvironmentVariable("PLATFORM_VERSION" + n);
        int r;
        return v != null && int.TryParse(v.Trim(), out r) ? r : 0;
    }

    public static int GetVersion28() { return Setting(28); }
    public static int GetVersion29() { return Setting(29); }
    public static int GetVersion30() { return Setting(30); }
    public static int GetVersion32() { return Setting(32); }
    public static int GetVersion33() { return Setting(33); }

    public static void FlurryLogEventMap(string title, string eventName, string value)
    {
        Log("Flurry " + title + " " + eventName + " " + value);
    }

    public static bool IsVideoAdsReady() { return true; }

    // A rewarded video watched to its end: done runs at once.
    public static void ShowVideoAds(Action done)
    {
        Log("ShowVideoAds (watched)");
        if (done != null) done();
    }

    public static bool ShowAdsInterstitialCustom()
    {
        Log("ShowAdsInterstitialCustom (none shown)");
        return false;
    }

    public static void ShowAdsBanner() { Log("ShowAdsBanner"); }
    public static void HideAdsBanner() { Log("HideAdsBanner"); }
    public static void ToastLong(string text) { Log("ToastLong " + text); }
    public static void ToastShort(string text) { Log("ToastShort " + text); }
    public static void VibrateBig() { Log("VibrateBig"); }
    public static void VibrateSmall() { Log("VibrateSmall"); }
    public static void Rating() { Log("Rating"); }
    public static void HideFakeLoading() { Log("HideFakeLoading"); }

    public static float GetTimeLeft() { return 0f; }

    public static void SetNotificationStatus(bool on)
    {
        notificationOn = on;
        Log("SetNotificationStatus " + on);
    }

    public static bool IsNotificationOn() { return notificationOn; }
}
