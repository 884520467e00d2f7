/*
 * Bridge to the current Android activity: each ad is requested by calling a Java method named
 * after an ADType value. ShowADVideo adds the reward and no-reward actions to two UnityEvents.
 * ADCallBackCS, called with the native result, then invokes one event and clears both. GetInstance
 * creates the single instance on demand.
 */
using UnityEngine;
using UnityEngine.Events;


public class SDK : MonoBehaviour
{
    private static AndroidJavaClass unityClass;
    public static AndroidJavaObject currActivity;
    public static bool IsPause = false;
    public UnityEvent GetReward;
    public UnityEvent NoReward;
    public static SDK sdk = null;

    /// <summary>
    /// On first use, a new object named SDK is built with fresh events, and the Android activity is
    /// fetched.
    /// </summary>
    public static SDK GetInstance()
    {
        if (sdk == null)
        {
            //对象不存在
            GameObject sdkObject = new GameObject();
            sdkObject.name = "SDK";
            sdk = sdkObject.AddComponent<SDK>();
            sdk.GetReward = new UnityEvent();
            sdk.NoReward = new UnityEvent();
            GetSdk();
        }
        return sdk;
    }
    void Awake()
    {
        sdk = this;
    }
    void Start()
    {
        sdk = this;
    }


    public static void GetSdk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// Calls a Java method on the current activity by name. In the Windows editor only SDK_LOGIN
    /// gets a reply, "1" at once. Other platforms do nothing.
    /// </summary>
    private static void JavaCall(string name)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                if (name == ADType.SDK_LOGIN.ToString())
                {
                    GetInstance().ADCallBackCS("1");
                }
                break;
            case RuntimePlatform.Android:
                try
                {
                    currActivity.Call(name);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                    // No callback comes for a failed call, so a video's actions are dropped here.
                    GetInstance().GetReward.RemoveAllListeners();
                    GetInstance().NoReward.RemoveAllListeners();
                }
                break;
        }
    }

    public static void ShowAD(ADType ad)
    {
        Debug.Log("广告名称：  " + ad.ToString());
        GetSdk();
        JavaCall(ad.ToString());
    }

    public static void ShowAD(ADType ad, float rand)
    {
        // The ad shows when a random value reaches rand, so a rand of 0.8 shows it about a fifth
        // of the time.
        if (Random.Range(0f, 1f) >= rand)
        {
            Debug.Log("广告名称：  " + ad.ToString());
            GetSdk();
            JavaCall(ad.ToString());
        }
    }

    public static void Show50AD()
    {
       ShowAD(ADType.SDK_LOGIN, 0.5f);
    }

    //激励
    public void ShowADVideo(UnityAction RewardAction, UnityAction NoRewardAction)
    {
        Debug.Log("广告名称：  视频");
        GetSdk();
        try
        {
            // 监听广告播放后的事件
            GetReward.AddListener(RewardAction);
            NoReward.AddListener(NoRewardAction);
        }
        catch (System.Exception e)
        {
            //如果reward为空的话
            Debug.Log(e.Message);
        }
        JavaCall(ADType.SDK_LOGIN.ToString());
    }
    /// <summary>
    /// 安卓原生视频的回调  不可删除
    /// </summary>
    /// <param name="json"></param>
    public void ADCallBackCS(string json)
    {
        // A reply other than "1" or "0" invokes nothing. Both listener lists are still cleared, so
        // each ShowADVideo call's actions run at most once.
        if (json.Equals("1"))
        {
            GetReward.Invoke();
        }
        else if (json.Equals("0"))
        {
            NoReward.Invoke();
        }
        NoReward.RemoveAllListeners();
        GetReward.RemoveAllListeners();
    }
}
