/*
 * Singleton that persists across scenes and sends login, payment, ad and event requests to an
 * SdkForAndroid backend. Each request stores a listener. The matching private callback then
 * decodes the returned string and notifies that listener. EventCallBcak either forwards a payment
 * result or fills dicPrice, and getSdkInfo stores currency and amount limits.
 */
using System.Collections.Generic;
using UnityEngine;

public class SDKMgr : MonoBehaviour {

    public class PayData
    {
        public string oderId;

        public PayData(string _oderId)
        {
            oderId = _oderId;
        }

    };

    public interface AndroidEventListener
    {
        // 执行登陆过后的操作
        void OnSuccess(string uid);

        void OnCancel();

        void OnFail();
    }

    // 实例
    private static SDKMgr mInstance;

    public static bool valid
    {
        get { return mInstance != null; }
    }

    public static SDKMgr Instance
    {
        get { return mInstance; }
    }

    [HideInInspector]
    public bool onlineValue_isBlack = false;

    /// <summary>
    /// This must run before Init, Login, Pay, SendEvent, GameCenter or ShowAd, because mSdkApi and
    /// the callback objects are created here.
    /// </summary>
    void Awake()
    {
        mInstance = this;
        adCallBck = new AdCallBck();
        payCallBck = new PayCallBck();
        mSdkApi = new SdkForAndroid();
        isGetDengLuReward = false;
        DontDestroyOnLoad(gameObject);
    }

    // 用于在回调的时候调用对应的监听
    AndroidEventListener mLoginListener;
    AndroidEventListener mPayListener;
    AndroidEventListener mADListener;


    SDKBase mSdkApi = null;

    [HideInInspector]
    public AdCallBck adCallBck;
    [HideInInspector]
    public PayCallBck payCallBck;

    [HideInInspector]
    public bool isGetDengLuReward;
    //登录
    private void LoginCallBcak(string uid)
    {
        // Result strings follow one code: null or empty means failure, "-1" means cancel, and
        // anything else is the success value.
        if (string.IsNullOrEmpty(uid))
        {
            if (mLoginListener != null)
            {
                mLoginListener.OnFail();
            }
        }
        else if (uid.Equals("-1"))
        {
            if (mLoginListener != null)
            {
                mLoginListener.OnCancel();
            }
        }
        else
        {
            mLoginListener.OnSuccess(uid);
        }
    }

    //pay json 返回
    private void PayCallBcak(string uid)
    {
        if (string.IsNullOrEmpty(uid))
        {
            if (mPayListener != null)
                mPayListener.OnFail();
        }
        else if (uid.Equals("-1"))
        {
            if (mPayListener != null)
            {
                mPayListener.OnCancel();
            }
        }
        else
        {
            mPayListener.OnSuccess(uid);
        }
    }

    //Ad json 返回
    private void AdCallBcak(string AdIndexStr)
    {
        if (mADListener != null)
        {

            if (string.IsNullOrEmpty(AdIndexStr))
            {
                mADListener.OnFail();
            }
            else
            {
                if (AdIndexStr.Equals("-1"))
                {
                    mADListener.OnCancel();
                }
                else
                {
                    mADListener.OnSuccess(AdIndexStr);
                }
            }
        }
    }

    private void EventCallBcak(string eventIndex)
    {
        // The string is a JSON object. An Event1 key is treated as a payment result: it goes to
        // payCallBck and the method returns. Otherwise every entry is stored as a price with the ¥
        // sign removed.
        Dictionary<string, object> infoMap = (Dictionary<string, object>)SA.Common.Data.Json.Deserialize(eventIndex);
        if (infoMap.ContainsKey("Event1"))
        {
            payCallBck.OnSuccess(infoMap["Event1"].ToString());
            return;
        }
        foreach (var it in infoMap)
        {
            // Dictionary.Add throws when a key is already stored, so each price key can only be
            // added once.
            dicPrice.Add(it.Key, it.Value.ToString().Replace("¥", ""));
        }
    }

    public Dictionary<string, string> dicPrice = new Dictionary<string, string>();

    public string _currency = "xxx";
    public string smsMaxAmount = "9.9";
    public string smsMinAmount = "9.9";

    public void getSdkInfo(string str)
    {
        // Expects at least three '#'-separated parts, and fewer parts throw. For example, "A#5#1"
        // sets currency A, max 5 and min 1.
        string[] dataArr = str.Split('#');
        _currency = dataArr[0];
        smsMaxAmount = dataArr[1];
        smsMinAmount = dataArr[2];
    }

    #region

    public void Init(int flag)
    {
        mSdkApi.Init(flag);
    }

    // 登录
    public void Login(AndroidEventListener callBack)
    {
        this.mLoginListener = callBack;
        mSdkApi.Login();
    }

    public void LogOut()
	{
        mSdkApi.LogOut();
	}

    public enum SHOWADINDEX
    {
        BANNER = 0,
        INTERSTITIAL,
        VIDEO,
        NATIVE
    };

    // 充值
    public virtual void Pay(string orderId, AndroidEventListener callBack)
    {
        this.mPayListener = callBack;
        mSdkApi.Pay(orderId);
    }

    /// <summary>
    /// 发送打点事件
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="DATA"></param>
    public virtual void SendEvent(string ID, string DATA=null)
    {
        // Builds a JSON object with ID, and with DATA only when DATA is not null.
        Dictionary<string, string> infoMap = new Dictionary<string, string>();
        infoMap.Add("ID", ID);
        if (DATA!=null)
        {
            infoMap.Add("DATA", DATA);
        }
        mSdkApi.SendEvent(SA.Common.Data.Json.Serialize(infoMap));
    }

    // 游戏中心
    public void GameCenter()
    {
        mSdkApi.GameCenter();
    }

    public void ShowAd(int type, int index, AndroidEventListener callBack)
    {
        this.mADListener = callBack;
        mSdkApi.ShowAd(type, index);
    }

    #endregion
}
