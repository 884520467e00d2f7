/*
 * Runs a two-stage transition overlay. With index 0 it slides two background panels in and back
 * out. With any other index it fills a versus panel for the current mode and plays three further
 * tweens forward, then in reverse. InitAnima stores the index and starts playAnima, which resets
 * every tween, plays the appear tweens and uses Invoke to schedule ShowDisAppearAnima.
 * ShowDisAppearAnima calls doneAction, reverses the tweens and sets a real-time deadline that
 * Update polls before calling Hide. Hide deactivates the overlay and the role objects, clears
 * doneAction and sets Time.timeScale back to 1, so doneAction must be assigned again for each run.
 */
using System;
using UnityEngine;
using _Scripts.CsvDataUtil;

public class ChangeUI : MonoBehaviour
{
    /// <summary>
    /// Supplies the rendered models for league and tutorial mode and the role objects that Hide
    /// turns off.
    /// </summary>
    public FakeManager fakeManager;
    /// <summary>
    /// Called once at the start of the disappear phase, before the tweens reverse; Hide resets it
    /// to null.
    /// </summary>
    public Action doneAction;
    [SerializeField]
    private TweenPosition bg01Tween;
    [SerializeField]
    private TweenPosition bg02Tween;
    [SerializeField]
    private TweenPosition bg03Tween;
    [SerializeField]
    private TweenPosition bg04Tween;
    [SerializeField]
    private TweenAlpha bg05Tween;
    [SerializeField]
    private UISprite[] spriteIcon;
    [SerializeField]
    private UILabel[] labelName;
    [SerializeField]
    private UISprite[] spriteBg;
    [SerializeField]
    private UISprite[] spriteRank;
    [SerializeField]
    private GameObject vsObj;
    [SerializeField]
    private FitScaleBg fitScale;

    [SerializeField]
    private UITexture[] modeTex;
    [SerializeField]
    private UILabel[] leagueName;
    [SerializeField]
    private UISprite[] leagueFlag;

    private Color[] colorArry = new Color[] {
         new Color(57/255f, 54/255f, 64/255f),
         new Color(60/255f, 53/255f, 51/255f),
         new Color(52 /255f, 57 / 255f, 64 /255f),
         new Color(46/255f  , 56/255f , 53/255f),
    };

    /// <summary>
    /// Chooses the variant: 0 uses bg01/bg02 only, while any other value fills the versus panel and
    /// uses bg03 to bg05.
    /// </summary>
    private int index;
    /// <summary>
    /// A Time.realtimeSinceStartup moment after which Update hides the overlay; it is read only
    /// while isHide is set.
    /// </summary>
    private float fTime;
    /// <summary>
    /// Set by ShowDisAppearAnima and cleared just before Hide, so Hide runs once per disappear
    /// phase.
    /// </summary>
    private bool isHide;

    void Update()
    {
        // The deadline is compared with real time, so Time.timeScale neither stretches nor freezes
        // it.
        if (isHide)
        {
            if (fTime < Time.realtimeSinceStartup)
            {
                isHide = false;
                Hide();
            }
        }
    }

    /// <summary>
    /// With isDelay the start is deferred 0.2 s through Invoke, which counts scaled time; the index
    /// is stored first so the deferred call sees it.
    /// </summary>
    public void InitAnima(bool isDelay,int _index)
    {
        index = _index;
        if (isDelay)
        {
            Invoke("playAnima", 0.2f);
        }
        else
        {
            playAnima();
        }
    }

    private void playAnima()
    {
        gameObject.SetActive(true);

        // Tweens are disabled and moved back to their start values, so PlayForward replays from
        // the beginning even if a previous run left them midway or reversed.
        bg01Tween.enabled = false;
        bg02Tween.enabled = false;
        bg01Tween.transform.position = bg01Tween.from;
        bg02Tween.transform.position = bg02Tween.from;
        var id = LocalDataManager.GetInventoryId(E_InventoryType.Scene);

        // Child sprites of both slide panels are reset to opaque white before each run.
        for (int i = 0; i < bg01Tween.transform.childCount; i++)
        {
            bg01Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }
        for (int i = 0; i < bg02Tween.transform.childCount; i++)
        {
            bg02Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }
        bg03Tween.enabled = false;
        bg04Tween.enabled = false;
        bg05Tween.enabled = false;
        bg03Tween.transform.position = bg03Tween.from;
        bg04Tween.transform.position = bg04Tween.from;
        bg05Tween.GetComponent<UIWidget>().alpha = bg05Tween.from;
        ShowAppearAnima();
        // The hide is scheduled after the appear time: bg01's duration for index 0, otherwise
        // bg03's duration plus one second of hold. For example, a 0.5 s bg03 tween starts
        // disappearing after 1.5 s.
        if (index == 0)
        {
            Invoke("ShowDisAppearAnima", bg01Tween.duration);
        }
        else
        {
            Invoke("ShowDisAppearAnima", bg03Tween.duration + 1f);
        }

    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // A non-null roleObj0 is taken as the sign that both role objects exist.
        if (fakeManager.roleObj0 != null)
        {
            fakeManager.roleObj0.SetActive(false);
            fakeManager.roleObj1.SetActive(false);
        }
        doneAction = null;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Fills the versus panel for the standard game mode: slot 0 is the enemy with a random name
    /// and slot 1 is the player, each with a role icon, a role colour and a rank logo.
    /// </summary>
    private void GameSet()
    {
        int idEnemy = GameManager.Instance.skinIdEnemy;
        int idPlayer = GameManager.Instance.skinIdPlayer;
        spriteIcon[0].gameObject.SetActive(true);
        spriteIcon[1].gameObject.SetActive(true);
        labelName[0].text = GameManager.Instance.fakeRankManager.GetRandomName();
        // A single fit scale from FitScaleBg is applied to both icons and the VS mark, so all
        // three match.
        Vector3 vec = fitScale.GetScale();
        spriteIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(idPlayer);
        spriteIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(idEnemy);

        spriteIcon[1].transform.localScale = vec;
        spriteIcon[0].transform.localScale = vec;

        vsObj.transform.localScale = vec;

        spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(idPlayer).colorValue);
        spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(idEnemy).colorValue);
        float scale = 0.25f;
        int playerLevel = 1;
        // Without rankData the player's rank is looked up from stored experience, which defaults
        // to 0. Rank ids are grouped three per logo tier by integer division: id 7 gives (7-1)/3 =
        // 2, and ids 1 to 3 give 0.
        if (GameManager.Instance.rankData == null)
        {
            playerLevel = (CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp, 0)).id - 1) / 3;
        }else
        {
            playerLevel = (GameManager.Instance.rankData.id - 1) / 3;
        }

        // MakePixelPerfect resizes the sprite to its new image before the tier's scale is applied
        // on top.
        HelpUtil.GetRankLogoName(spriteRank[1], playerLevel);
        spriteRank[1].MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(playerLevel);
        spriteRank[1].transform.localScale = new Vector3(scale, scale, scale);

        // The enemy tier comes from the fake rank manager's rankId, grouped three per tier in the
        // same way.
        int enemyLevel = (GameManager.Instance.fakeRankManager.rankId - 1) / 3;
        HelpUtil.GetRankLogoName(spriteRank[0], enemyLevel);
        spriteRank[0].MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(enemyLevel);
        spriteRank[0].transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Same layout as GameSet, but for time mode: the enemy role, name and rank come from the mode
    /// manager, the stored player name (with a fixed default) fills slot 1, and the model textures
    /// are hidden.
    /// </summary>
    private void TimeSet()
    {
        modeTex[0].gameObject.SetActive(false);
        modeTex[1].gameObject.SetActive(false);
        spriteIcon[0].gameObject.SetActive(true);
        spriteIcon[1].gameObject.SetActive(true);
        int idPlayer = GameManager.Instance.skinIdPlayer;
        int idEnemy = GameManager.Instance.modeManager.GetTimeModeRole();
        labelName[0].text = GameManager.Instance.modeManager.GetTimeModeName();
        labelName[1].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
        Vector3 vec = fitScale.GetScale();
        spriteIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(idPlayer);
        spriteIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(idEnemy);

        spriteIcon[1].transform.localScale = vec;
        spriteIcon[0].transform.localScale = vec;

        vsObj.transform.localScale = vec;

        spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(idPlayer).colorValue);
        spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(idEnemy).colorValue);
        float scale = 0.25f;
        int playerLevel = 1;
        if (GameManager.Instance.rankData == null)
        {
            playerLevel = (CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp, 0)).id - 1) / 3;
        }
        else
        {
            playerLevel = (GameManager.Instance.rankData.id - 1) / 3;
        }


        HelpUtil.GetRankLogoName(spriteRank[1], playerLevel);
        spriteRank[1].MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(playerLevel);
        spriteRank[1].transform.localScale = new Vector3(scale, scale, scale);

        int enemyLevel = (GameManager.Instance.modeManager.GetTimeModeRank()-1) / 3;
        HelpUtil.GetRankLogoName(spriteRank[0], enemyLevel);
        spriteRank[0].MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(enemyLevel);
        spriteRank[0].transform.localScale = new Vector3(scale, scale, scale);

    }

    /// <summary>
    /// Fills the versus panel for league and tutorial modes with rendered models instead of icons.
    /// fakeManager.Create builds the models, whose textures feed the two UITextures, and names and
    /// country flags replace the rank logos.
    /// </summary>
    private void LeagueSet()
    {
        spriteIcon[0].gameObject.SetActive(false);
        spriteIcon[1].gameObject.SetActive(false);
        modeTex[0].gameObject.SetActive(true);
        modeTex[1].gameObject.SetActive(true);
        int idPlayer = GameManager.Instance.skinIdPlayer;
        int idEnemy = GameManager.Instance.modeManager.GetTimeModeRole();
        Vector3 vec = fitScale.GetScale();
        vsObj.transform.localScale = vec;
        
        if (spriteBg != null && spriteBg[0] != null && spriteBg[1] != null)
        {
            spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(idPlayer).colorValue);
            spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(idEnemy).colorValue);
            
        }
        // Create must run before ModelArry is read, because the textures are taken from it right
        // after; the enemy id is passed first, and slot 0 is the enemy side throughout this panel.
        fakeManager.Create(idEnemy, idPlayer);
        modeTex[0].mainTexture = fakeManager.ModelArry[0];
        modeTex[1].mainTexture = fakeManager.ModelArry[1];
        modeTex[0].transform.localScale = vec;
        modeTex[1].transform.localScale = vec;
     
        leagueName[0].text = GameManager.Instance.modeManager.GetTimeModeName();
        leagueName[1].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
        // Flag sprite names append the country number, so country 3 becomes UI_main_country_3; the
        // player's flag defaults to 0 when none is stored.
        leagueFlag[0].spriteName = "UI_main_country_" + GameManager.Instance.modeManager.enemyflagNum;
        leagueFlag[1].spriteName = "UI_main_country_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);

    }

    private void ShowAppearAnima()
    {
        if (index == 0)
        {
            bg01Tween.PlayForward();
            bg02Tween.PlayForward();
        }
        else
        {

            // Tutorial and League both use LeagueSet; any other mode leaves the panel as it was
            // but still plays the tweens.
            if (GameManager.Instance.modeManager.type == E_ModeStateType.Game)
            {
                GameSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
            {
                TimeSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
            {
                LeagueSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.League )
            {
                LeagueSet();
            }

            bg03Tween.PlayForward();
            bg04Tween.PlayForward();
            bg05Tween.PlayForward();
        }
    }

    private void ShowDisAppearAnima()
    {
        // doneAction fires before the reverse tweens start, so its work happens while the overlay
        // is still fully shown.
        if (doneAction != null)
        {
            doneAction();
        }

        if (index == 0)
        {
            bg01Tween.PlayReverse();
            bg02Tween.PlayReverse();
            // The hide deadline is now plus the reverse duration, so the object is deactivated
            // once the slide-out ends.
            fTime = Time.realtimeSinceStartup + bg01Tween.duration;
        }
        else
        {
            bg03Tween.PlayReverse();
            bg04Tween.PlayReverse();
            bg05Tween.PlayReverse();
            fTime = Time.realtimeSinceStartup + bg03Tween.duration;
        }
     
        isHide = true;
    }

}
