/*
 * Shows a reward progress dialog for either diamonds (id 0) or a scene. Set stores the id and
 * progress, fills in the matching preview, starts the AnimShow coroutine and saves the advanced
 * scene cycle through UpdateData. AnimShow moves the bar from the previous step to the current
 * one. When progress has reached the maximum, it plays the reveal tweens and offers the ad button.
 * AdAction shows a video ad whose callback AdDone grants the reward. CloseAction is ignored while
 * isStartShow is set, so the dialog cannot close mid-animation.
 */
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using ThinkingAnalytics;
using UnityEngine;

public class DialogOpenBoxNew : UIDialog
{
    public GameObject buttonAd;
    public GameObject buttonContinue;
    public GameObject buttonNo;
    public GameObject buttonProgress;
    public UISprite spriteMoney;
    public UILabel labelMoney;
    public UILabel labelDia;
    public UILabel labelButton;
    public GameObject fxObj;
    public GameObject downRoot;
    public GameObject midRoot;
    
    public UILabel labelProgress;
    public UISprite progress;
    public UITexture rewardTex;
    public GameObject diamondTex;
    public GameObject sceneTex;

    public GameObject sceneMid;
    public GameObject diamondMid;

    public TweenScale tween0;
    public TweenPosition tween1;
    public TweenRotation tween2;

    public Transform coinRoot;

    public UILabel labelButtonNext;
    
    
    /// <summary>
    /// Zero selects the diamond reward; any other value is a scene id rendered through FakeManager
    /// and granted in AdDone.
    /// </summary>
    private int _id;
    private int _progress;
    private int _maxNum;
    
    /// <summary>
    /// True while AnimShow runs; CloseAction does nothing while it is set.
    /// </summary>
    private bool isStartShow;
    /// <summary>
    /// Set by AdDone so a later ShowNo call cannot bring the decline button back after the reward
    /// was taken.
    /// </summary>
    private bool isOpen;
    private bool isAdone;
    /// <summary>
    /// progress is the count reached so far and maxNum the count needed; both drive the bar ratios
    /// in AnimShow and the cycle reset in UpdateData.
    /// </summary>
    public void Set(int id, int progress, int maxNum)
    {
        _id = id;
        _progress = progress;
        _maxNum = maxNum;

        // Shows league money before any award; AdDone animates the coin gain starting from this
        // same value.
        labelMoney.text = GameManager.Instance.leagueMoney.ToString();
        
        if (id == 0)
        {
            labelButton.text = "获得钻石";
            labelButtonNext.text = "继续";
            labelDia.text = GlobalCsv.Get().diaProgress.ToString();
            diamondTex.SetActive(true);
            diamondMid.SetActive(true);
            spriteMoney.gameObject.SetActive(true);
        }
        else
        {
            // FakeManager renders the scene into ModelTex, which the reward texture then displays.
            FakeManager.Instance.ShowScene(id);
            rewardTex.mainTexture = FakeManager.Instance.ModelTex;
            rewardTex.gameObject.SetActive(true);
            sceneTex.SetActive(true);
            sceneMid.SetActive(true);
        }

        StartCoroutine(AnimShow());
        // Runs right away, so the saved scene progress is reset on completion whether or not the
        // player later watches the ad.
        UpdateData();
        
       // Increments the same FiveWin counter that DialogResult uses to decide rating prompts.
       int adShowNum = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0) + 1;
       LocalDataManager.SetLocalData(LocalDataType.FiveWin, adShowNum);
    }
    
    private IEnumerator AnimShow()
    {
        isStartShow = true;
        
        float preRatio;
        float ratio;
        // Example: progress 3 of 5 gives preRatio 0.4 and ratio 0.6; progress 5 of 5 (or more)
        // gives 0.8 and 1, so the bar always animates one step.
        if (_progress >= _maxNum)
        {
            preRatio = (_maxNum - 1) * 1f / _maxNum;
            ratio = 1;
        }
        else
        {
            preRatio = (_progress - 1) * 1f / _maxNum;
            ratio = _progress * 1f / _maxNum;
        }

        // The cast truncates, so 0.59 shows as 59%.
        labelProgress.text = ((int)(preRatio * 100)).ToString() + "%";
        progress.fillAmount = preRatio;
        
        midRoot.SetActive(false);
        downRoot.SetActive(false);
        
        yield return new WaitForSeconds(0.3f);
        midRoot.SetActive(true);
        
        yield return new WaitForSeconds(0.5f);

        float time = 0;
        float len = 0.5f;
        // On the last frame time can pass len, so f may slightly overshoot; the lines after the
        // loop snap to the exact ratio.
        while (time < len)
        {
            time += Time.deltaTime;
            float f = preRatio + (ratio - preRatio) * time / len;
            labelProgress.text = ((int)(f * 100)).ToString() + "%";
            progress.fillAmount = f;
            yield return null;
        }

        labelProgress.text = Mathf.FloorToInt(ratio * 100).ToString() + "%";
        progress.fillAmount = ratio;
        
        yield return new WaitForSeconds(0.8f);
        downRoot.SetActive(true);
        
        // Not yet complete: only the progress button is shown and no reward is offered.
        if (_progress < _maxNum)
        {
            buttonProgress.SetActive(true);
        }else
        {
            // Hides the small previews before the larger reveal tweens play.
            sceneTex.SetActive(false);
            diamondTex.SetActive(false);
            
            yield return new WaitForSeconds(0.2f);
            
            if (_id == 0)
            {
                tween0.to = new Vector3(1.3f, 1.3f, 1.3f);
            }
            else
            {
                tween0.to = new Vector3(1.4f, 1.4f, 1.4f);
            }
          
            tween0.PlayForward();
            tween1.PlayForward();
            tween2.PlayForward();
        
            // Waits only on tween0's delay plus duration before swapping the buttons.
            yield return new WaitForSeconds(tween0.delay + tween0.duration);
            buttonContinue.SetActive(false);
            buttonAd.SetActive(true);
            buttonNo.SetActive(false);
            ShowNo();
        }
        
        isStartShow = false;
    }
    /// <summary>
    /// Shows the decline button unless AdDone has already granted the reward.
    /// </summary>
    public void ShowNo()
    {
        if (isOpen == false)
        {
            buttonNo.SetActive(true);
        }
    }
    
    public void AdAction()
    {
        // In the Windows editor the reward is granted directly without an ad.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdDone();
            return;
        }

        if (Platform.IsVideoAdsReady())
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "show");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
            Platform.ShowVideoAds(AdDone);
        }
        else
        {
            // With no ad ready the dialog tries to close; CloseAction still refuses while the
            // animation is running.
            Platform.ToastLong("NO INTERNET CONNECTION");
            CloseAction();
        }
    }
    
    /// <summary>
    /// Logs the exposure, swaps the ad and decline buttons for continue, then grants either the
    /// scene (selected and flagged owned) or diamonds.
    /// </summary>
    public void AdDone()
    {
        Dictionary<string, object> exposureProps = new Dictionary<string, object>();
        exposureProps.Add("adsid", 5);

        exposureProps.Add("Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
        ThinkingAnalyticsAPI.Track("AdsExposure",exposureProps);

        isOpen = true;
        buttonAd.SetActive(false);
        buttonNo.SetActive(false);
        buttonContinue.SetActive(true);
        fxObj.SetActive(true);
        
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
        isAdone = true;
        
        if (_id != 0)
        {
            LocalDataManager.SetInventoryId(E_InventoryType.Scene, _id);
            LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, _id, true);
        }
        else
        {
            // Diamonds go into the saved Money value; diaProgress is the same amount shown on the
            // label in Set.
            int moneyNow = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            int awardNum = GlobalCsv.Get().diaProgress;
            LocalDataManager.SetLocalData(LocalDataType.Money, moneyNow + awardNum);
            
            Dictionary<string, object> gemProps = new Dictionary<string, object>();
            gemProps.Add("useOrGain", 1);
            gemProps.Add("gemNum", awardNum);
            gemProps.Add("gemPlace", 3);
            ThinkingAnalyticsAPI.Track("gem_use_or_gain",gemProps);


            // The coin animation starts from the old leagueMoney, which is only raised by the
            // award afterwards.
            ShellManager.Instance.ShowCoin(coinRoot.transform, GameManager.Instance.leagueMoney, awardNum, labelMoney,
                spriteMoney);
            GameManager.Instance.leagueMoney += awardNum;
        }
    }
    
    /// <summary>
    /// Only on completion: resets sceneProgress to 0, advances sceneLoopNum by one, and stores the
    /// next scene id. When GetNextScene returns -1, it falls back to GetInitAdScene.
    /// </summary>
    private void UpdateData()
    {
        if (_progress >= _maxNum)
        {
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            int loop = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);

            int pass = CsvUtils.GetProgressMax(loop);

            LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 0);
            LocalDataManager.SetLocalData(LocalDataType.sceneLoopNum, loop + 1);
            
            int id = GameManager.Instance.GetNextScene(level);
            if (id == -1)
            {
                id = CsvUtils.GetInitAdScene();
            }
            
            LocalDataManager.SetLocalData(LocalDataType.sceneNum, id);
        }
    }

    /// <summary>
    /// Outside the animation, closes the dialog, hides the FakeManager scene and opens the result
    /// progress dialog.
    /// </summary>
    public override void CloseAction()
    {
        if (isStartShow == false)
        {
            Close();
            FakeManager.Instance.HideScene();
            
            ShellManager.Instance.ShowDialogResultProgress();
        }
    }
}
