/*
 * Shows a reward dialog after a scene progress bar fills. Set picks which scene picture to show
 * and starts the AnimShow coroutine, which reveals the progress, middle and bottom sections in
 * turn and then offers the ad button. Completing a video ad runs AdDone, which either unlocks
 * scene _id or, for id 0, grants diamonds, and then advances the stored scene progress through
 * UpdateData. CloseAction is ignored while the intro runs and calls UpdateData only when no ad was
 * completed, so the progress advances once per dialog.
 */
using UnityEngine;
using System.Collections;
using _Scripts.CsvDataUtil;
using System.Collections.Generic;
using ThinkingAnalytics;

public class DialogOpenBox : _Scripts.UI._UIBase.UIDialog
{
    public GameObject buttonAd;
    public GameObject buttonContinue;
    public GameObject buttonNo;
    public GameObject[] sceneTex;
    public UISprite spriteMoney;
    public UILabel labelMoney;
    public UILabel labelStar;
    public UILabel labelInfo;
    public UILabel labelDia;
    public UILabel labelButton;
    public GameObject fxObj;


    public GameObject progressRoot;
    public GameObject downRoot;
    public GameObject midRoot;
    public UILabel labelProgress;
    public UISprite progress;

    private int _id;

    /// <summary>
    /// True while AnimShow runs; CloseAction does nothing during that time.
    /// </summary>
    private bool isStartShow;

    private bool isOpen;
    /// <summary>
    /// Set by AdDone so that CloseAction does not advance the scene progress a second time.
    /// </summary>
    private bool isAdone;
    public void Set(int id)
    {
        _id = id;

        // Picture i belongs to scene id i + 2: id 3 shows sceneTex[1], while id 0 matches none and
        // uses sceneTex[3] below.
        for (int i = 0; i < sceneTex.Length; i++)
        {
            if (i == id - 2)
            {
                sceneTex[i].SetActive(true);
            }
            else
            {
                sceneTex[i].SetActive(false);
            }
        }
        labelStar.text = GameManager.Instance.leagueExp.ToString();
        labelMoney.text = GameManager.Instance.leagueMoney.ToString();

        // Id 0 is the diamond reward rather than a scene unlock; the diamond amount comes from the
        // global table.
        if (id == 0)
        {
            labelInfo.text = "获得更多钻石";
            labelButton.text = "获得钻石";
            labelDia.text = GlobalCsv.Get().diaProgress.ToString();
            sceneTex[3].SetActive(true);
        }

        StartCoroutine(AnimShow());
    }


    IEnumerator AnimShow()
    {
        isStartShow = true;
        progressRoot.SetActive(false);
        midRoot.SetActive(false);
        downRoot.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        progressRoot.SetActive(true);

        float time = 0;
        float len = 0.5f;

        float preRatio = (0) ;
        float ratio = 1f;

        labelProgress.text =  ((int)(preRatio*100)).ToString() + "%";
        progress.fillAmount = preRatio;
        // Fills the bar linearly from 0 to 100% over 0.5 s; the last frame's value can pass 1, so
        // it is pinned to exactly 100% after the loop.
        while (time < len)
        {
            time += Time.deltaTime;       
            float val = preRatio + (ratio - preRatio) * time /len;
            labelProgress.text = (((int)( val * 100))).ToString() + "%";
            progress.fillAmount = val;
            yield return null;
        }
        labelProgress.text =  Mathf.FloorToInt( ratio*100).ToString() + "%";
        progress.fillAmount = ratio;
        yield return new WaitForSeconds(0.5f);
        midRoot.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        downRoot.SetActive(true);
        AdInit();
        isStartShow = false;
    }



    private void AdInit()
    {
        buttonContinue.SetActive(false);
        buttonAd.SetActive(true);
        buttonNo.SetActive(false);
        // The decline button appears only after 3 s, and not at all if the ad has already been
        // watched by then.
        Invoke("ShowNo",3);
    }

    public void ShowNo()
    {
        if (!isOpen)
        {
            buttonNo.SetActive(true);
        }
    }


    public void AdAction()
    {
        // In the Windows editor the reward is granted directly, without showing an ad.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdDone();
            return;
        }

        if (Platform.IsVideoAdsReady())
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "show");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
            Platform.ShowVideoAds(new System.Action(this.AdDone));
        }
        else
        {
            // When no ad is ready, the dialog closes as if the offer had been declined.
            Platform.ToastLong("NO INTERNET CONNECTION");
            CloseAction();
        }
    }

    public void AdDone()
    {

   
        Dictionary<string, object> exposureProps = new Dictionary<string, object>();
        exposureProps.Add("adsid", 3);
        exposureProps.Add("Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
        ThinkingAnalyticsAPI.Track("AdsExposure", exposureProps, "");

        isOpen = true;
        buttonAd.SetActive(false);
        buttonNo.SetActive(false);
        buttonContinue.SetActive(true);
        fxObj.SetActive(true);
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
        isAdone = true;
        // A nonzero id selects and unlocks that scene. Id 0 adds the table's diamond amount to the
        // stored money and to leagueMoney, and the coin effect starts from the leagueMoney value
        // before the increase.
        if (_id != 0)
        {
            labelInfo.text = "新场地解锁";
            LocalDataManager.SetInventoryId(E_InventoryType.Scene, _id);
            LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, _id, true);
        }
        else
        {
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            int adNum = GlobalCsv.Get().diaProgress;
            LocalDataManager.SetLocalData(LocalDataType.Money, money + adNum);
       
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties.Add("useOrGain", 1);
            properties.Add("gemNum", adNum);
            properties.Add("gemPlace", 3);
            ThinkingAnalyticsAPI.Track("gem_use_or_gain", properties, "");
            _Scripts.UI._UIBase.ShellManager.Instance.ShowCoin(sceneTex[3].transform, GameManager.Instance.leagueMoney, adNum, labelMoney, spriteMoney, false);
            GameManager.Instance.leagueMoney += adNum;
        }
        
        UpdateData();
    }

    /// <summary>
    /// Resets the stored scene progress to 0, counts one more loop and stores the next scene for
    /// the current task level; a -1 from GetNextScene falls back to the initial ad scene.
    /// </summary>
    void UpdateData()
    {
        int taskLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        int loopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
        int max = CsvUtils.GetProgressMax(loopNum);
        LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 0);
        LocalDataManager.SetLocalData(LocalDataType.sceneLoopNum, loopNum + 1);
        int sceneNum = GameManager.Instance.GetNextScene(taskLevel);
        if(sceneNum == -1)
        {
            sceneNum = CsvUtils.GetInitAdScene();
        }
        LocalDataManager.SetLocalData(LocalDataType.sceneNum,sceneNum );
    }

    public override void CloseAction()
    {
        if (!isStartShow)
        {
            Close();
            if (!isAdone)
            {
                UpdateData();
            }

            _Scripts.UI._UIBase.ShellManager.Instance.ShowDialogResultProgress();
        }
    }
}
