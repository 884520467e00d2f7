/*
 * Shows interstitial and rewarded video ads through SDKMgr. Each rewarded result is tracked as an
 * "AdsPlayRet" event with the saved task level: playret 0 for a finished video, 1 for one closed
 * early and -1 for an error. ShowVideoAd stores the reward in a static action, and
 * VideoCloseCallback runs it once after a finished video. The class also hides the ShareFail and
 * GetRewards objects, and speeds up time while Q is held.
 */
using System;
using System.Collections.Generic;
using DRAVOLIN.Common;
using ThinkingAnalytics;
using UnityEngine;


public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by whichever AdManager ran Awake last; nothing stops a second instance from replacing
    /// it.
    /// </summary>
    public static AdManager Instance;
    public GameObject ShareFail;
    public GameObject GetRewards;
    int rewardNum;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
        // This runs every frame: holding Q makes game time run 50 times faster, and releasing it
        // sets the scale back to 1, so any other Time.timeScale value is replaced on the next
        // frame.
        if (Input.GetKey(KeyCode.Q))
        {
            Time.timeScale = 50;
        }
        else
            Time.timeScale = 1;

    }

    #region 插屏广告回调
    public void ShowInterstitialAd() //展示插屏广告
    {
        SDKMgr.Instance.ShowAd(AdType.AD_TYPE_INTERACTIONAL, 0, SDKMgr.Instance.adCallBck);
    }
    void InterstitialAdErrCallback(int errCode, string errMsg) //插屏广告回调方法
    {
        Debug.Log("插屏广告错误，错误码：" + errCode + "错误信息：" + errMsg);
    }
    void InterstitialAdcloseCallback()
    {
        Debug.Log("插屏广告关闭回调");
    }
    void InterstitialAdloadedCallback()
    {
        Debug.Log("插屏广告加载回调");
    }
    #endregion
    //展示激励视频和视频关闭的回调函数
    public static Action _action;
    public void ShowVideoAd(Action action) //展示激励视频
    {
        // Replaces any reward still stored from an earlier call, so only the latest action can
        // run.
        _action = action;
        Debug.Log("展示激励视频");
        SDKMgr.Instance.ShowAd(AdType.AD_TYPE_VIDEO, 0, SDKMgr.Instance.adCallBck);
    }

    public void VideoCloseCallback(bool isComplete)
    {

        Debug.Log("关闭激励视频，广告是否播放完成" + isComplete);
        if (isComplete)
        {

            // Level_num reads the saved TaskLevel, with 1 passed as the default; adsid is always 1
            // for rewarded video.
            Dictionary<string, object> adprops = new Dictionary<string, object>
                {
                     { "adsid", 1 },
                     { "playret", 0 },
                     { "Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) },
                 };
            ThinkingAnalyticsAPI.Track("AdsPlayRet", adprops);

            if (_action != null)
            {
                _action();
                // Cleared after running so one watched video grants the reward only once; a video
                // closed early leaves the action stored for a later completed one.
                _action = null;
            }
        }
        else
        {
            Dictionary<string, object> adprops = new Dictionary<string, object>
                {
                     { "adsid", 1 },
                     { "playret", 1 },
                     { "Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) },
                 };
            ThinkingAnalyticsAPI.Track("AdsPlayRet", adprops);
        }
    }
    public void VideoErrCallback()
    {
        Dictionary<string, object> adprops = new Dictionary<string, object>
                {
                     { "adsid", 1 },
                     { "playret", -1 },
                     { "Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) },
                 };
        ThinkingAnalyticsAPI.Track("AdsPlayRet", adprops);
    }
    public void ShareVideoButton()
    {

    }

    public void ShareFailColse()
    {
        ShareFail.SetActive(false);
    }

    public void GetRewardsColse()
    {
        Debug.Log("调用延时关闭提示");
        // Invoke looks up the method by its name string after 2 seconds, so renaming
        // InvokeGetRewardsColse silently stops GetRewards from hiding.
        Invoke("InvokeGetRewardsColse", 2);
    }

    public void InvokeGetRewardsColse()
    {
        Debug.Log("关闭获得金币提示");
        GetRewards.SetActive(false);
    }
}
