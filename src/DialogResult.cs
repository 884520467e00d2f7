/*
 * Runs the end-of-match result screen. Set spawns the player's role model, plays win or lose audio
 * and animation, and snapshots experience, rank, money and leaderboard position as a baseline.
 * UpdateInfo then compares that baseline with the saved values. The comparison drives chained
 * coroutines: addExp fills the experience bar with an optional level-up stage, then ShowAddMoney
 * counts up the rank award and ShowAddFakeRank slides the leaderboard rows. DoubleAction plays a
 * video ad whose callback AdDone calls ResultGame again, takes the current values as the new
 * baseline and reruns UpdateInfo. CloseAction runs once and FinalClose returns to the start menu.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

public class DialogResult : UIDialog
{
    /// <summary>
    /// Local position of the spawned role model under shopRoot.
    /// </summary>
    private Vector3 defPos = new Vector3(0, 0, 0);

    public UILabel labelNum;
    public UILabel labelInfo;
    public UISprite spriteExp;
    public UILabel labelName;
    public GameObject winObj;
    public GameObject loseObj;
    public GameObject rankObj;
    public UILabel labelLevel;
    public UISprite[] star;
    public GameObject[] levelObj;

    public GameObject grayObj;
    public GameObject whiteObj;
    
    public GameObject upObj;
    public UILabel upLabelMoney;
    public GameObject rightMoneyObj;
    public UILabel rightLabelMoney;
    public GameObject[] rightMoneyAnim;
    
    public GameObject fxObj;
    public GameObject fakeRankObj;
    
    public GameObject[] fakeRankItem;
    public UISprite rankLogo;
    
    private GameObject roleObj;

    private Animator animator;

    /// <summary>
    /// Vertical spacing of leaderboard rows in UI units.
    /// </summary>
    private int itemHeight = 120;
    private bool _isWin;

    /// <summary>
    /// Set on wins 2, 5, 10 and 20 while no rating is recorded; when set, CloseAction skips the
    /// interstitial ad.
    /// </summary>
    private bool _isRate;

    private int preFakeRank;

    public GameObject starObj;

    private CharacterShadowTest shadow;

    private int roleNum;

    private List<RankNode> nodeList;
    
    /// <summary>
    /// Picks a random entry of the role's cheerAct list and appends it as two digits, e.g. actId 3
    /// gives MyAnimationName.Win followed by "03".
    /// </summary>
    private string getShowName()
    {
        int index = UnityEngine.Random.Range(0, CsvUtils.GetRole(roleNum).cheerAct.Length);
        int actId = CsvUtils.GetRole(roleNum).cheerAct[index];
        return MyAnimationName.Win + actId.ToString("00");
    }

    public void Set(bool isWin)
    {
        noBack = true;
        
        Platform.ShowAdsBanner();
        
        GameManager.Instance.statusManager.ResultGame(isWin);
        
        _isWin = isWin;
        // WaitForSeconds is scaled by timeScale, so restoring 1 keeps the coroutines below at
        // their intended timing.
        Time.timeScale = 1;
        GameCamera.Instance.CameraBehaviour.SwitchEnd();
        GameManager.Instance.HideAllActor();

        shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();

        roleNum = LocalDataManager.GetInventoryId(E_InventoryType.Role);
        // Loads the role prefab from Resources under the Actor folder using the role's resource
        // name.
        roleObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(roleNum).resource)) as GameObject;
        roleObj.transform.parent = GameManager.Instance.shopRoot;
        roleObj.transform.localPosition = defPos;
        
        roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(roleNum).modelType);
     
        animator = roleObj.GetComponentInChildren<Animator>();
        GameManager.Instance.SetActorSkin(roleObj, false);
        shadow.Show();
        
      
        AudioManager.Instance.StopSound(SoundIds.Bgm_game);
        AudioManager.Instance.PlaySound(SoundIds.Bgm_gameover);

        if (isWin)
        {
            AudioManager.Instance.PlaySound(SoundIds.Game_win);
            animator.Play(getShowName());

            labelNum.text = "+" + GameManager.Instance.rankData.rankAdd;
            loseObj.SetActive(false);

           
            // Counts wins; the rating flag is raised only when this count hits exactly 2, 5, 10 or
            // 20 and no rating has been given.
            int adShowNum = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0) + 1;
            LocalDataManager
                .SetLocalData(LocalDataType.FiveWin, adShowNum);
            
            if (LocalDataManager.GetLocalData(LocalDataType.Rate, false) == false)
            {
                switch (adShowNum)
                {
                    case 2:
                    case 5:
                    case 10:
                    case 20:
                        _isRate = true;
                        break;
                }
            }
            
            if (!QualityManager.isShowFx())//不显示
            {
                fxObj.SetActive(false);
            }

        }
        else
        {
            AudioManager.Instance.PlaySound(SoundIds.Game_lose);

            // A loss shows the fixed loseGameAddExp gain instead of the rank gain.
            labelNum.text = "+" + GameManager.Instance.loseGameAddExp;
            winObj.SetActive(false);
            fxObj.SetActive(false);
        }

        // Baseline taken from GameManager fields; ShowAddExp reads the saved Exp to get the
        // post-match value, and the gap between the two is what gets animated.
        preExp = GameManager.Instance.exp;
        preRank = GameManager.Instance.rankData;
        preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        preFakeRank = GameManager.Instance.currentRank;

        upLabelMoney.text = preMoney.ToString();
        
        UpdateInfo();
        
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Game)
        {
            Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Win, GameManager.Instance.rankData.id.ToString());
            Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Finish, GameManager.Instance.rankData.id.ToString());
        }
        else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
        {
            if (GameManager.Instance.watchAdInTimeMode == false)
            {
                if (_isWin)
                {
                    Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.EasyWin, GameManager.Instance.rankData.id.ToString());
                }
            }

            if (_isWin == false)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.Lose, GameManager.Instance.rankData.id.ToString());
            }
        }

        // Lays out six leaderboard rows from +2 to -3 item heights, e.g. row 0 at 240 and row 5 at
        // -360.
        for (int i = 0; i < 6; ++i)
        {
            fakeRankItem[i].transform.localPosition = new Vector3(0, (2 - i) * itemHeight, 0);
        }
        
        StartCoroutine(InitMoneyAnim());
        
        if (Platform.IsVideoAdsReady())
        {
            Adinit();
        }
        else
        {
            HideAd();
        }
    }

    private void HideAd()
    {
        grayObj.SetActive(true);
        whiteObj.SetActive(false);
    }

    /// <summary>
    /// Index 0 is the role offer and 1 the ball offer; the stored flag keeps each offer from
    /// showing again, and the double button is grayed.
    /// </summary>
    private void ShowDialogAd(int index)
    {
        ShellManager.Instance.ShowDialogAdReward(index);
        HideAd();
        
        if (index == 0)
        {
            LocalDataManager.SetLocalData(LocalDataType.AdFlag0, true);
        }
        else
        {
            LocalDataManager.SetLocalData(LocalDataType.AdFlag1, true);
        }
    }

    /// <summary>
    /// Counts results seen while an ad is ready. It offers the role reward dialog first when that
    /// role is unowned and not yet offered. The ball offer needs at least two counted results. If
    /// neither applies, it enables the double button.
    /// </summary>
    private void Adinit()
    {
        int winNum = 0;
        winNum = LocalDataManager.GetLocalData(LocalDataType.WinNumForAd, 0);
        winNum++;
        
        LocalDataManager.SetLocalData(LocalDataType.WinNumForAd, winNum);

        if (LocalDataManager.GetLocalData(LocalDataType.RoleFlag + HelpUtil.RoleAdId.ToString(), 0) == 0 && LocalDataManager.GetLocalData(LocalDataType.AdFlag0, false) == false && winNum > 0)
        {
            ShowDialogAd(0);
            return;
        }

        if (LocalDataManager.GetLocalData(LocalDataType.BallFlag + HelpUtil.BallAdId.ToString(), 0) == 0 && LocalDataManager.GetLocalData(LocalDataType.AdFlag1, false) == false && winNum >= 2)
        {
            ShowDialogAd(1);
            return;
        }
        
        grayObj.SetActive(false);
        whiteObj.SetActive(true);
    }
    
    private IEnumerator InitMoneyAnim()
    {
        yield return new WaitForSeconds(.1f);
        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            // Aims each coin tween at upObj, expressed relative to the coin's parent.
            rightMoneyAnim[i].GetComponent<TweenPosition>().to = upObj.transform.localPosition - rightMoneyAnim[i].transform.parent.transform.localPosition;
        }
    }

    private void UpdateInfo()
    {

        // Number of rank refresh periods elapsed since the saved RankTime, passed to GetRankList.
        int diff = (int) (DateTime.Now.Ticks / HelpUtil.rankRefreshTime) -
                   LocalDataManager.GetLocalData(LocalDataType.RankTime, 0);
         
        nodeList = GameManager.Instance.fakeRankManager.GetRankList(diff);
        nowFakeRank = GameManager.Instance.fakeRankManager.GetPlayerRank();
        
        // Three ranks per level: e.g. id 5 gives star 1 and level 1.
        int star = (preRank.id - 1) % 3;
        int level = (preRank.id - 1) / 3;
        labelName.text = HelpUtil.GetLevel(star, preRank.stepName);

        // No next rank means the top rank: shows total experience with a full bar and skips
        // straight to the leaderboard.
        if (CsvUtils.GetRank(preRank.id + 1) == null)
        {
            labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();
            spriteExp.fillAmount = 1;

            ShowAddFakeRank();
        }
        else
        {
            // Experience span of the current rank, e.g. rankExp 100 and next 250 give 150; preExp
            // 175 then fills half the bar and shows 75/150.
            preExpMax = CsvUtils.GetRank(preRank.id + 1).rankExp - preRank.rankExp;
            spriteExp.fillAmount = (preExp - preRank.rankExp) * 1f / preExpMax;

            labelInfo.text = (preExp - preRank.rankExp) + "/" + preExpMax;

            ShowAddExp();
        }
    }

    private float aimExp;
    private string stepName;
    private bool isLevelUp;

    private int preExp;
    private Rank preRank;
    private int preExpMax;

    private int preMoney;

    private int nowExp;
    private Rank nowRank;
    private int nowExpMax;

    private int nowFakeRank;

    private void ShowAddExp()
    {
        nowExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        nowRank = CsvUtils.GetRankByScore(nowExp);

        int star = (nowRank.id - 1) % 3;
        int level = (nowRank.id - 1) / 3;

        // On level up, the award is saved to Money at once; stars up to the new star index use the
        // lit sprite, all are hidden, and only the matching levelObj is shown.
        if (nowRank.id > preRank.id)
        {
            isLevelUp = true;

            AddMoneyData();

            
            for (int i = 0; i < 3; i++)
            {
                if (i <= star)
                {
                    this.star[i].spriteName = "xingxing";
                }
                else
                {
                    this.star[i].spriteName = "xingxingan";
                }

                this.star[i].gameObject.SetActive(false);

            }

            for (int i = 0; i < 3; i++)
            {
                if (i == star)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }

            labelLevel.text = nowRank.stepName;

            HelpUtil.GetRankLogoName(rankLogo, level);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHeight(level), 0);
        }
        else
        {
            isLevelUp = false;
        }

        stepName = HelpUtil.GetLevel(star, nowRank.stepName);
        
        if (CsvUtils.GetRank(nowRank.id + 1) == null)
        {
            // At the top rank the bar fills fully and the label shows total experience instead of
            // a fraction.
            aimExp = 1;
            isMax = true;
        }
        else
        {
            isMax = false;

            nowExpMax = CsvUtils.GetRank(nowRank.id + 1).rankExp - nowRank.rankExp;
            aimExp = (nowExp - nowRank.rankExp) * 1f / nowExpMax;
        }
        
        StartCoroutine(addExp());

    }

    private bool isMax;

    /// <summary>
    /// The bar fills at one full bar per second. A level up first fills to 1, plays the rank
    /// tweens, and restarts from 0 for the new rank. The bar then fills to aimExp and snaps to
    /// exact values. The money count follows only after a level up, and the leaderboard always
    /// follows.
    /// </summary>
    private IEnumerator addExp()
    {
        float fill = spriteExp.fillAmount;
        if (isLevelUp)
        {
            while (fill < 1)
            {
                fill += Time.deltaTime;
                spriteExp.fillAmount = fill;
                labelInfo.text = (int)(preExpMax * fill) + "/" + preExpMax;
                yield return null;
            }

            rankObj.SetActive(true);

            UITweener[] tweeners = rankObj.GetComponentsInChildren<UITweener>();

            for (int i = 0; i < tweeners.Length; i++)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].PlayForward();
            }

            yield return new WaitForSeconds(1);
            labelName.text = stepName;

            fill = 0;
            spriteExp.fillAmount = fill;
            labelInfo.text = "0/" + nowExpMax;
        }

        while (fill < aimExp)
        {
            fill += Time.deltaTime;
            spriteExp.fillAmount = fill;
            if (isMax)
            {
                labelInfo.text = ((int)(nowExp * fill)).ToString();
            }
            else
            {
                labelInfo.text = ((int)(nowExpMax * fill)) + "/" + nowExpMax;
            }

            yield return null;
        }

        if (isMax)
        {
            labelInfo.text = nowExp.ToString();
        }
        else
        {
            labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;
            spriteExp.fillAmount = aimExp;
        }

        if (isLevelUp)
        {
            AddMoney();
        }

        ShowAddFakeRank();
    }

    /// <summary>
    /// Runs only when the leaderboard position improved (a smaller index is higher). For
    /// nowFakeRank 10, rows 0-1 show nodes 7 and 8, rows 2-4 show nodes 10-12 passed as 9-11, and
    /// row 5 shows node 9.
    /// </summary>
    private void ShowAddFakeRank()
    {
        if (nowFakeRank < preFakeRank)//节点小为靠前
        {

            for (int i = 0; i < 6; ++i)
            {
                fakeRankItem[i].transform.localPosition = new Vector3(0, (2 - i) * itemHeight, 0);

                if (i < 2)
                {
                    int nodeIndex = nowFakeRank - 3 + i;
                    // First or second place has fewer than two ranks above it to show.
                    fakeRankItem[i].SetActive(nodeIndex >= 0);
                    if (nodeIndex >= 0)
                    {
                        fakeRankItem[i].GetComponent<RankItem>().Set(nodeIndex, nodeList[nodeIndex], true);
                    }
                }
                else if (i < 5)
                {
                    int nodeIndex = nowFakeRank - 2 + i;
                    fakeRankItem[i].GetComponent<RankItem>().Set(nodeIndex - 1, nodeList[nodeIndex], true);
                }
                else
                {
                    int nodeIndex = nowFakeRank - 1;
                    fakeRankItem[i].GetComponent<RankItem>().Set(nodeIndex, nodeList[nodeIndex], true);
                }
                
            }

            StartCoroutine(MoveRank());
        }
    }

    /// <summary>
    /// Fades in the board, then springs row 5 up to slot 0 while rows 2-4 drop one slot each. It
    /// relabels those rows, holds two seconds and fades out over one second.
    /// </summary>
    private IEnumerator MoveRank()
    {
        yield return new WaitForSeconds(.1f);
        fakeRankObj.GetComponent<UIWidget>().alpha = 1;
        fakeRankObj.SetActive(true);

        yield return new WaitForSeconds(1f);

        SpringPosition.Begin(fakeRankItem[5], Vector3.zero, 5);
        SpringPosition.Begin(fakeRankItem[2], new Vector3(0, -itemHeight, 0), 5);
        SpringPosition.Begin(fakeRankItem[3], new Vector3(0, -2 * itemHeight, 0), 5);
        SpringPosition.Begin(fakeRankItem[4], new Vector3(0, -3 * itemHeight, 0), 5);

        yield return new WaitForSeconds(1f);
        for (int i = 2; i < 5; i++)
        {
            fakeRankItem[i].GetComponent<RankItem>().ChangeRank(nowFakeRank - 1 + i);
        }

        yield return new WaitForSeconds(2f);
        
        float time = 1;
        while (time > 0)
        {
            time -= Time.deltaTime;
            fakeRankObj.GetComponent<UIWidget>().alpha = time;
            yield return null;
        }

    }

    /// <summary>
    /// Persists the award as soon as the level up is detected, before the count-up animation.
    /// </summary>
    private void AddMoneyData()
    {
        int award = nowRank.award;
        int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        LocalDataManager.SetLocalData(LocalDataType.Money, money + award);
        
    }
    
    private void AddMoney()
    {
        StartCoroutine(ShowAddMoney());
    }

    /// <summary>
    /// Counts up in tenths: an award of 255 gives step 25 and ten ticks, the first after 0.6s and
    /// the rest every 0.2s, then the final line shows the exact 255 total.
    /// </summary>
    private IEnumerator ShowAddMoney()
    {
        int step = nowRank.award / 10;
        int len = nowRank.award / step;

        rightLabelMoney.text = "+" + nowRank.award;

        upObj.GetComponent<UITweener>().enabled = true;
        upObj.GetComponent<UITweener>().ResetToBeginning();
        upObj.GetComponent<UITweener>().PlayForward();
        rightMoneyObj.SetActive(true);

        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].SetActive(true);
        }

        for (int i = 1; i <= len; i++)
        {
            if (i == 1)
            {
                yield return new WaitForSeconds(.6f);
            }
            else
            {
                yield return new WaitForSeconds(.2f);
            }

            upLabelMoney.text = (preMoney + i * step).ToString();
        }

        upLabelMoney.text = (preMoney + nowRank.award).ToString();


        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].SetActive(false);
        }

        upObj.transform.localScale = Vector3.one;
        upObj.GetComponent<UITweener>().enabled = false;
    }

    /// <summary>
    /// Stops every running animation and jumps labels, bar and money to their final values;
    /// DoubleAction calls it before playing the ad.
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        rankObj.SetActive(false);
        fakeRankObj.SetActive(false);

        if (nowRank != null)
        {
            if (isLevelUp == true)
            {
                upLabelMoney.text = (preMoney + nowRank.award).ToString();
            }
        }

        upObj.transform.localScale = Vector3.one;
        upObj.GetComponent<UITweener>().enabled = false;

        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].SetActive(false);
        }

        if (nowRank != null)
        {
            labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;
            spriteExp.fillAmount = aimExp;
        }
    }

    /// <summary>
    /// The flag is set and the button grayed before the ad check, so the double option is used up
    /// even if no ad is ready.
    /// </summary>
    public void DoubleAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);

        if (_isDouble == false)
        {
            _isDouble = true;
            whiteObj.SetActive(false);
            grayObj.SetActive(true);

            if (Platform.IsVideoAdsReady())
            {
                Init();

                Platform.ShowVideoAds(AdDone);
            }
        }
    }

    private bool _isDouble;

    /// <summary>
    /// Applies the result again, then makes the current values the baseline so UpdateInfo animates
    /// only the second gain.
    /// </summary>
    private void AdDone()
    {
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
        
        GameManager.Instance.statusManager.ResultGame(_isWin);
      
        StopAllCoroutines();
    
        if (nowRank != null)
        {
            preRank = nowRank;
            preExp = nowExp;
            preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        }

        preFakeRank = nowFakeRank;
        
        UpdateInfo();

        whiteObj.SetActive(false);
        grayObj.SetActive(true);
        StartCoroutine(addStar());

        if (GameManager.Instance.modeManager.type == E_ModeStateType.Game)
        {
            Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
        }
        else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
        {
            Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
        }
    }

    /// <summary>
    /// Moves the label from +rankAdd to double it, one step per tween duration, e.g. rankAdd 3
    /// shows +4, +5, +6.
    /// </summary>
    private IEnumerator addStar()
    {
        int rankAdd = GameManager.Instance.rankData.rankAdd;

        starObj.GetComponent<UITweener>().enabled = true;
        starObj.GetComponent<UITweener>().ResetToBeginning();
        starObj.GetComponent<UITweener>().PlayForward();

        float dur = starObj.GetComponent<UITweener>().duration;

        for (int i = 1; i <= rankAdd; i++)
        {
            yield return new WaitForSeconds(dur);
            labelNum.text = "+" + (rankAdd + i);
        }

        starObj.transform.localScale = Vector3.one;
        starObj.GetComponent<UITweener>().enabled = false;
    }

    /// <summary>
    /// Guards CloseAction so the close sequence runs only once.
    /// </summary>
    private bool isReturn;

    public override void CloseAction()
    {
        if (isReturn == false)
        {
            isReturn = true;
            AudioManager.Instance.StopSound(SoundIds.Bgm_gameover);
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            Platform.HideAdsBanner();

            // With a rating prompt pending, no interstitial is tried; otherwise the delayed black
            // transition is used when an interstitial was shown.
            if (_isRate == false)
            {
                bool have = Platform.ShowAdsInterstitialCustom();
                
                if (have == false)
                {
                    ShellManager.Instance.PlayBlack(FinalClose);
                }
                else
                {
                    ShellManager.Instance.PlayBlackDelay(FinalClose);
                }
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalClose);
            }
        }
    }

    /// <summary>
    /// Marks the game ended, destroys the spawned role model and returns to the start menu.
    /// </summary>
    private void FinalClose()
    {
        ShellManager.Instance.isEndGame = true;
        
        Destroy(roleObj);
        Close();

        ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
    }
}
