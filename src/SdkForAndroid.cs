/*
 * Android backend of SDKMgr. On Android each request calls the method of the same name on the
 * current Java activity, as SDK does, and the native side answers through SDKMgr's LoginCallBcak,
 * PayCallBcak, AdCallBcak and EventCallBcak. On any other platform SDKBase's behaviour is kept.
 */
using UnityEngine;

public class SdkForAndroid : SDKBase
{
    private static AndroidJavaObject currActivity;

    /// <summary>
    /// Returns false off Android, so the caller falls back to SDKBase.
    /// </summary>
    private static bool JavaCall(string name, params object[] args)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        try
        {
            if (currActivity == null)
            {
                currActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            currActivity.Call(name, args);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
        return true;
    }

    public override void Init(int flag)
    {
        if (!JavaCall("Init", flag)) base.Init(flag);
    }

    public override void Login()
    {
        if (!JavaCall("Login")) base.Login();
    }

    public override void LogOut()
    {
        if (!JavaCall("LogOut")) base.LogOut();
    }

    public override void Pay(string orderId)
    {
        if (!JavaCall("Pay", orderId)) base.Pay(orderId);
    }

    public override void SendEvent(string eventString)
    {
        if (!JavaCall("SendEvent", eventString)) base.SendEvent(eventString);
    }

    public override void GameCenter()
    {
        if (!JavaCall("GameCenter")) base.GameCenter();
    }

    public override void ShowAd(int type, int index)
    {
        if (!JavaCall("ShowAd", type, index)) base.ShowAd(type, index);
    }
}
