/*
 * Drives on-screen guidance during play. Each frame it projects the ball, the ball's holder or a
 * target spot from world space into a fixed-size UI space. If the point is on screen it places a
 * hint arrow over it; if not, it clamps an edge arrow to the border and labels it. It also shows a
 * prompt label that follows the current tutorial step. Update runs UpdateArrow for a plain
 * off-screen ball marker, then UpdateTutor, which picks one Tutor method from mode, tutorial
 * number, platform version and ball ownership. ConvertObjToViewPos must run before ShowTutor,
 * ShowBoundArrow or SetBoundArrow in the same frame, because it writes the shared pos, isInScreen
 * and screenIndex fields they read.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowItem : MonoBehaviour
{
    /// <summary>
    /// Marker shown at the screen border while the ball is off screen outside tutorial mode; Start
    /// moves its parent so its positions line up with ConvertObjToViewPos output.
    /// </summary>
    public GameObject ballArrow;
    /// <summary>
    /// Hint placed over an on-screen target; MoveTutorArrow scales it by distance and eases it into
    /// place.
    /// </summary>
    public GameObject tutorArrow;
    /// <summary>
    /// Edge arrow used instead of tutorArrow when the target is off screen; SetBoundArrow turns it
    /// to face the edge it sits on.
    /// </summary>
    public GameObject tutorBoundArrow;

    /// <summary>
    /// ShowTutor swaps tutorTex0's texture and ShowBoundArrow swaps tutorTex1's.
    /// </summary>
    public UITexture tutorTex0;
    public UITexture tutorTex1;

    /// <summary>
    /// Only one of these is visible at a time: bundLabel1 when the target is past the left edge,
    /// bundLabel0 for every other edge.
    /// </summary>
    public UILabel bundLabel0;
    public UILabel bundLabel1;

    /// <summary>
    /// Backgrounds for the edge arrow, chosen by index in ShowBoundArrow.
    /// </summary>
    public Texture2D dunkBg;
    public Texture2D pickBg;
    public Texture2D strikeBg;
    public Texture2D protectBg;
    public Texture2D shootBg;

    /// <summary>
    /// Icons for the in-screen hint, chosen by index in ShowTutor.
    /// </summary>
    public Texture2D pickUpTex;
    public Texture2D strikeTex;
    public Texture2D protectTex;
    public Texture2D dunkTex;
    public Texture2D shootTex;

    /// <summary>
    /// labelNew holds the current prompt; labelOld replays the previous one as it animates out,
    /// with one of the two sprites beside it.
    /// </summary>
    public UILabel labelNew;
    public UILabel labelOld;
    public UISprite labelOldSprite0;
    public UISprite labelOldSprite1;

    /// <summary>
    /// UI-space size set in Start. ConvertObjToViewPos multiplies viewport coordinates by these
    /// values.
    /// </summary>
    public float uiHeight;
    public float uiWidth;

    /// <summary>
    /// Index last passed to ShowInfo; -1 means no prompt yet, so the next one appears without
    /// animating an old label.
    /// </summary>
    private int preIndex = -1;
    private UISprite sprite;
    /// <summary>
    /// Latch that makes the dunk-finished animation in UpdateTutor play once per dunk rather than
    /// every frame.
    /// </summary>
    private bool isDunk = false;
    /// <summary>
    /// Written by every ConvertObjToViewPos call: false when the last projected point was clamped
    /// to an edge.
    /// </summary>
    private bool isInScreen = false;
    /// <summary>
    /// Which edge the last clamped point used: 0 left, 1 right, 2 bottom, 3 top, 5 behind the
    /// camera; it is not reset when the point is on screen.
    /// </summary>
    private int screenIndex = 0;
    private float inScreenTime = 0;
    /// <summary>
    /// Last projected UI position, shared by UpdateArrow and the Tutor methods.
    /// </summary>
    private Vector3 pos;
    private float arrowTime;
    private float xPos;
    private float yPos;
    // Use this for initialization
    void Start()
    {
        // scaleF compares the screen with a 9:16 (0.5625) portrait. Taller screens keep width 720
        // and stretch height: 1080x2400 gives scaleF 0.8 and uiHeight 1600. Other screens keep
        // height 1280 and stretch width: 1440x1920 gives uiWidth 960, and 1080x1920 gives exactly
        // 720x1280.
        float scaleF = Screen.width / (0.5625f * Screen.height);
        float ratio = 1f / scaleF;
        if (Screen.height * 1f / Screen.width > 16f/9f)
        {
            uiHeight = ratio * 1280;
            uiWidth = 720;
        }
        else
        {
            uiHeight = 1280;
            uiWidth = 720 * scaleF;
        }
        // Shifts the arrows' parent by minus half the UI size. The positions from
        // ConvertObjToViewPos run from 0 to uiWidth and 0 to uiHeight, so this makes them count
        // from a screen corner rather than the centre.
        ballArrow.transform.parent.localPosition = new Vector3((-uiWidth)/2, (-uiHeight)/2, 0);
    
        sprite = ballArrow.GetComponent<UISprite>();
    }
    // Update is called once per frame
    void Update()
    {
        // Both calls reproject through ConvertObjToViewPos, so the pos, isInScreen and screenIndex
        // values left at frame end are the ones UpdateTutor computed.
        UpdateArrow();
        UpdateTutor();
    }

    void HideTutor()
    {
        if (tutorArrow.activeSelf)
        {
            tutorArrow.SetActive(false);
        }
    }
    /// <summary>
    /// Snaps to pos only when the hint first turns on; afterwards MoveTutorArrow eases it. Index
    /// picks the icon: 0 pick up, 1 strike, 2 protect, 3 dunk, anything else shoot.
    /// </summary>
    public void ShowTutor(Vector3 pos, int index)
    {
        if (!tutorArrow.activeSelf)
        {
            tutorArrow.transform.localPosition = pos;
            tutorArrow.SetActive(true);
        }
	    switch (index)
        {
	        case 0:
		        tutorTex0.mainTexture=pickUpTex;
		        break;
	        case 1:
		        tutorTex0.mainTexture=strikeTex;
		        break;
	        case 2:
		        tutorTex0.mainTexture=protectTex;
		        break;
	        case 3:
		        tutorTex0.mainTexture=dunkTex;
		        break;
	        default:
		        tutorTex0.mainTexture=shootTex;
		        break;
        }
    }

    //提示边界点
    void HideBoundArrow()
    {
        if (tutorBoundArrow.activeSelf)
        {
            tutorBoundArrow.SetActive(false);
        }
    }
    /// <summary>
    /// Same pattern for the edge arrow, but the index order differs from ShowTutor (0 pick, 1 dunk,
    /// 2 strike, 3 protect, else shoot), so callers pass different numbers to the two methods for
    /// the same action.
    /// </summary>
    public void ShowBoundArrow(Vector3 pos, int index)
    {
        if (!tutorBoundArrow.activeSelf)
        {
            tutorBoundArrow.transform.localPosition = pos;
            tutorBoundArrow.SetActive(true);
        }
	    switch (index)
        {
	        case 0:
		        tutorTex1.mainTexture=pickBg;
		        break;
	        case 1:
		        tutorTex1.mainTexture=dunkBg;
		        break;
	        case 2:
		        tutorTex1.mainTexture=strikeBg;
		        break;
	        case 3:
		        tutorTex1.mainTexture=protectBg;
		        break;
	        default:
		        tutorTex1.mainTexture=shootBg;
		        break;
        }
    }
    /// <summary>
    /// Eases the edge arrow toward pos by deltaTime times 10 each frame, and relies on screenIndex
    /// from the ConvertObjToViewPos call made just before it.
    /// </summary>
    private void SetBoundArrow(Vector3 pos, string str)
    {
        tutorBoundArrow.transform.localPosition = Vector3.Lerp(tutorBoundArrow.transform.localPosition, pos, Time.deltaTime * 10);
        bundLabel0.gameObject.SetActive(false);
        bundLabel1.gameObject.SetActive(false);
        if (screenIndex == 0)
        {
            bundLabel1.gameObject.SetActive(true);
            bundLabel1.text = str;
        }
        else
        {
            bundLabel0.gameObject.SetActive(true);
            bundLabel0.text = str;
        }

        // Points the arrow at its edge: -180 degrees for left, none for right, -90 for bottom or
        // behind the camera, and 90 for top.
        if (screenIndex == 0)
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-180));
        else if (screenIndex == 1)
            tutorBoundArrow.transform.localRotation = Quaternion.identity;
        else if (screenIndex == 2 || screenIndex == 5)
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
        else
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
    }
    private void MoveTutorArrow(Vector3 pos, float distance)
    {
        float minScale = 100f;
        float maxScale = 500;
        float minScaleVal = 0.5f;

        // The distance is clamped to 100..300 and flipped into 200..400, so a closer target gets a
        // larger scale. A distance of 100 or less gives 0.875 and 300 or more gives 0.625; 250
        // gives 500-250=250, then 0.5+0.5*150/400 = 0.6875.
        distance = maxScale-Mathf.Clamp(distance, minScale, maxScale-200);
        float scale = minScaleVal + (1 - minScaleVal) * (distance - minScale) / (maxScale - minScale);
        tutorArrow.transform.localScale = new Vector3(scale, scale, scale);

        // When time is slowed or paused, deltaTime shrinks or is 0 and easing would stall. A
        // factor of 10 is clamped to 1 by Vector3.Lerp, so the hint jumps straight to pos.
        if (Time.timeScale != 1)
        {
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, 10f);
            return;
        }

        tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos,
            Time.deltaTime*10);
    }
    /// <summary>
    /// Guides the player to a loose ball: prompt 0, a step path toward the ball, ball blinking, and
    /// either the pick-up hint or the edge arrow.
    /// </summary>
    void TutorBallInAir()
    {
        ShowInfo(0);
        ShowStep(Ball.Instance.transform.position);
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (Ball.Instance != null)
        {
            Ball.Instance.StartBlink();
        }
        if (isInScreen)
        {

            ShowTutor(pos, 0);
            HideBoundArrow();

            float tutorArrowDistance = Vector3.Distance(Ball.Instance.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, tutorArrowDistance);
        }
        else
        {
            
            ShowBoundArrow(pos, 0);
            HideTutor();
            SetBoundArrow(pos, "捡起");

            
        }

    }

    /// <summary>
    /// Guides to a spot 150 units along negative z from HelpUtil.defPlayerPos. UpdateTutor passes 4
    /// when HelpUtil.IsCanShot allows a shot and 1 otherwise; index only changes the prompt, and
    /// the arrow textures stay on shoot.
    /// </summary>
    void TutorShot(int index)
    {
        ShowInfo(index);
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }

        var pos = HelpUtil.defPlayerPos;
        pos.z -= 150;
        
        // Only the shot and dunk paths, which lead to a fixed spot, pass true here; the others go
        // through ShowStep with false.
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, pos, true);
        // Assigns the field, not the local pos, so the world target stays available for the
        // distance below.
        this.pos = ConvertObjToViewPos(pos);
        if (isInScreen)
        {
            HideBoundArrow();
            ShowTutor(this.pos, 4);

           
            float tutorArrowDistance = Vector3.Distance(pos,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(this.pos, tutorArrowDistance);

        }
        else
        {
            HideTutor();
            ShowBoundArrow(this.pos, 4);
            SetBoundArrow(this.pos, "投篮");
        }

    }

    /// <summary>
    /// Same as TutorShot but 40 units from defPlayerPos, with prompt 1 and the dunk textures
    /// (ShowTutor 3, ShowBoundArrow 1).
    /// </summary>
    void TutorDunk()
    {
        ShowInfo(1);
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }
        var pos = HelpUtil.defPlayerPos;
        pos.z -= 40;
        
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, pos, true);
        this.pos = ConvertObjToViewPos(pos);
        if (isInScreen)
        {
            HideBoundArrow();
            ShowTutor(this.pos, 3);

            
            float tutorArrowDistance = Vector3.Distance(pos,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(this.pos, tutorArrowDistance);

        }
        else
        {
            HideTutor();
            ShowBoundArrow(this.pos, 1);
            SetBoundArrow(this.pos, "扣篮");
        }

    }
    /// <summary>
    /// Targets the ball's holder, which UpdateTutor only does when the holder is on the other team:
    /// prompt 2 and strike textures.
    /// </summary>
    void TutorStrike()
    {
        ShowInfo(2);
        ShowStep(Ball.Instance.Catcher.transform.position);
        pos = ConvertObjToViewPos(Ball.Instance.Catcher.transform.position);
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }

        if (isInScreen)
        {
            ShowTutor(pos, 1);
            HideBoundArrow();

            float tutorArrowDistance = Vector3.Distance(Ball.Instance.Catcher.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, tutorArrowDistance);
        }
        else
        {
            ShowBoundArrow(pos, 2);
            HideTutor();
            SetBoundArrow(pos, "冲撞");
           

        }

    }
    /// <summary>
    /// Same as TutorStrike but with prompt 3 and protect textures; UpdateTutor uses it outside
    /// tutorial mode when a center on the player's team holds the ball.
    /// </summary>
    void TutorProtect()
    {
        ShowInfo(3);
        ShowStep(Ball.Instance.Catcher.transform.position);
        pos = ConvertObjToViewPos(Ball.Instance.Catcher.transform.position);
        if (Ball.Instance != null)
        {
            Ball.Instance.StopBlink();
        }
        if (isInScreen)
        {
            ShowTutor(pos, 2);
            HideBoundArrow();

            float tutorArrowDistance = Vector3.Distance(Ball.Instance.Catcher.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, tutorArrowDistance);
        }
        else
        {
            ShowBoundArrow(pos,3);
            HideTutor();
            SetBoundArrow(pos, "保护");
           

        }
       
    }

    void ShowStep(Vector3 pos)
    {
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position,
            pos, false);
    }
    /// <summary>
    /// Returns the prompt text for an index and, for some indexes, sends a Tutorial analytics event
    /// with a step number. It is only reached from ShowInfo when the index changes, so each event
    /// fires once per change; index 5 falls to the default branch.
    /// </summary>
    string GetInfo(int index)
    {
        switch (index)
        {
            case 0:
                var d = new Dictionary<string,object>
                {
                    {"tutorial_step",4}
                };
                ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d);
                return "捡起球";
                
            case 1:
                // Index 1 varies: in tutorial mode the text and step number depend on
                // Platform.GetVersion32 and tutorNum, while outside tutorial mode the same text is
                // always returned.
                if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
                {
                    if (Platform.GetVersion32() == 0)
                    {
                        if (GameManager.Instance.modeManager.tutorNum == 0)
                        {
                            var d1 = new Dictionary<string,object>
                            {
                                {"tutorial_step",5}
                            };
                            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d1);
                            return "继续，灌篮！";
                        }
                        else
                        {
                            return "避开对手，扣篮！";
                        }
                    }
                    else
                    {
                        if (GameManager.Instance.modeManager.tutorNum == 0)
                        {
                            var d1 = new Dictionary<string,object>
                            {
                                {"tutorial_step",3}
                            };
                            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d1);
                            return "继续，灌篮！";
                        }
                        else if (GameManager.Instance.modeManager.tutorNum == 1)
                        {
                            var d1 = new Dictionary<string,object>
                            {
                                {"tutorial_step",7}
                            };
                            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d1);
                            return "继续，投篮！";
                        }
                        else
                        {
                            return "避开对手，扣篮！";
                        }
                    }

                }
                else
                {
                    return "避开对手，扣篮！";
                }

            case 2:
                var d2 = new Dictionary<string,object>
                {
                    {"tutorial_step",10}
                };
                ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d2);
                return "抢断！";
            case 3:
               
                return "冲撞对手以保护自己！";
            case 4:
                return "抬手";
            default:
                var d3 = new Dictionary<string,object>
                {
                    {"tutorial_step",8}
                };
                ThinkingAnalytics.ThinkingAnalyticsAPI.Track("Tutorial",d3);
                return "点击投篮！";
        }
    }

    void ShowInfo(int index)
    {
        // Prompts show only in tutorial mode, or in game mode while the Exp local value is still
        // 0.
        if (GameManager.Instance.modeManager.type != E_ModeStateType.Tutorial && (GameManager.Instance.modeManager.type != E_ModeStateType.Game || LocalDataManager.GetLocalData(LocalDataType.Exp,0) != 0))
        {
            return;
        }
        
        if (!labelNew.gameObject.activeSelf)
        {
            labelNew.gameObject.SetActive(true);
        }

        // Repeated calls with the same index each frame stop here, so animations and analytics are
        // not retriggered.
        if (preIndex != index)
        {
            if (preIndex != -1)
            {
                // NGUI's [s]...[-] markup renders the old prompt struck through as it animates
                // away.
                labelOld.text = "[s]" + labelNew.text + "[-]";
                // isDone is true for 0 to 1, any change away from 2, and any change to 4 or 5;
                // other changes, such as 1 back to 0, show the old prompt with the other sprite.
                if (preIndex == 0 && index == 1)
                {
                    PlayLabelOldAnim(true);
                }
                else if (preIndex == 2)
                {
                    PlayLabelOldAnim(true);
                }
                else if (index == 4)
                {
                    PlayLabelOldAnim(true);
                }
                else if (index == 5)
                {
                    PlayLabelOldAnim(true);
                }
                else
                {
                    PlayLabelOldAnim(false);
                }
            }

            labelNew.text = GetInfo(index);
            labelNew.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            labelNew.gameObject.GetComponent<TweenAlpha>().PlayForward();

            // Only prompts 4 and 5 replay the scale tween; others reset and disable it so a
            // half-played scale does not carry over.
            if (index == 4 || index == 5)
            {
                labelNew.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                labelNew.gameObject.GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                labelNew.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                labelNew.gameObject.GetComponent<TweenScale>().enabled = false;
            }

            preIndex = index;
        }
    }

    /// <summary>
    /// isDone chooses which of the two sprites shows with the old text; both tweens restart from
    /// the beginning on every call.
    /// </summary>
    private void PlayLabelOldAnim(bool isDone)
    {
        labelOld.gameObject.SetActive(true);
        if (isDone)
        {
            labelOldSprite0.gameObject.SetActive(true);
            labelOldSprite1.gameObject.SetActive(false);
        }
        else
        {
            labelOldSprite0.gameObject.SetActive(false);
            labelOldSprite1.gameObject.SetActive(true);
        }
        labelOld.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        labelOld.gameObject.GetComponent<TweenPosition>().PlayForward();

        labelOld.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        labelOld.gameObject.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Resetting preIndex makes the next prompt appear fresh without sliding an old label out.
    /// </summary>
    void HideTutorAll()
    {
        TutorMananger.Instance.HideStep();
        if (labelNew.gameObject.activeSelf)
        {
            labelNew.gameObject.SetActive(false);
        }

        HideBoundArrow();
        HideTutor();
        preIndex = -1;
    }
    void UpdateTutor()
    {

        // Hides everything while another tutorial step is running or outside the GAME state.
        if (GameManager.Instance.tutorStepStart||GameManager.Instance.State != GameManager.E_State.GAME)
        {

            HideTutorAll();
            return;
        }
        if (Ball.Instance != null && Ball.Instance.isDunk)
        {
            // In the version 1, second tutorial the dunk shows prompt 5 and hides all arrows, but
            // unlike the branch below it keeps the label and preIndex.
            if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial&&Platform.GetVersion32()==1&&GameManager.Instance.modeManager.tutorNum==1&&Ball.Instance.Catcher!=null)
            {
                HideArrow();
                ShowInfo(5);
                TutorMananger.Instance.HideStep();
                HideBoundArrow();
                HideTutor();
                
            }
            else
            {
                if ((LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0 &&
                     GameManager.Instance.modeManager.type == E_ModeStateType.Game) ||
                    GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
                {
                    // Runs on the first dunking frame only. The old label shows the current prompt
                    // with the done sprite if the player's team holds the ball, and the other
                    // sprite otherwise.
                    if (!isDunk)
                    {
                        isDunk = true;
                        if (Ball.Instance.Catcher != null)
                        {
                            labelOld.text = labelNew.text;
                            if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                            {
                                PlayLabelOldAnim(true);
                            }
                            else
                            {
                                PlayLabelOldAnim(false);
                            }
                        }
                    }
                }

                // This also resets preIndex, so after the dunk the next prompt starts without an
                // old label.
                HideTutorAll();
            }

            return;
        }

        // Cleared on any frame the ball is not dunking, which re-arms the latch above.
        isDunk = false;
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            // Version 0: the first tutorial alternates pick-up and dunk; later ones add a strike
            // prompt when the other team holds the ball.
            if (Platform.GetVersion32()== 0)
            {
                if (GameManager.Instance.modeManager.tutorNum == 0)
                {

                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else
                    {
                        TutorDunk();
                    }
                    
                }
                else
                {

                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else
                    {
                        if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                        {
                            TutorDunk();
                        }
                        else
                        {
                            TutorStrike();
                        }
                    }
                }
            }
            else
            {
                // Otherwise tutorNum 0 is pick-up and dunk, 1 is pick-up and shoot, and later ones
                // match version 0's later tutorials.
                if (GameManager.Instance.modeManager.tutorNum == 0)
                {

                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else
                    {
                        TutorDunk();
                    }

                }
                else if (GameManager.Instance.modeManager.tutorNum == 1)
                {
                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else if (HelpUtil.IsCanShot(Ball.Instance.Catcher))
                    {
                        TutorShot(4);
                    }
                    else
                    {
                        TutorShot(1);
                    }
                }
                else
                {
                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else
                    {
                        if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                        {
                            TutorDunk();
                        }
                        else
                        {
                            TutorStrike();
                        }
                    }
                }
            }
        }
        else
        {
            // Outside tutorial mode guidance runs only while FirstWholeMatch is still false. A
            // center on the player's team gets the protect prompt, other player holders get the
            // dunk prompt, and opponents holding the ball get the strike prompt.
            if (LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false) == false)
            {
                if (Ball.Instance != null)
                {
                    if (Ball.Instance.Catcher == null)
                    {
                        TutorBallInAir();
                    }
                    else
                    {
                        if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                        {
                            if (Ball.Instance.Catcher.actorType == E_ActorType.Center)
                            {
                                TutorProtect();
                            }
                            else
                            {
                                TutorDunk();


                            }
                        }
                        else
                        {
                            TutorStrike();
                        }
                    }
                }
                else
                {
                    HideTutorAll();
                }
            }
            else
            {
                HideTutorAll();
            }
        }
    }
    void UpdateArrow()
    {
        // The plain ball marker is the reverse case: it appears only once FirstWholeMatch is true,
        // outside tutorial mode, in the GAME state and while the ball is not dunking.
        if (LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false) == false)
        {
            HideArrow();
            return;
        }
        if (Ball.Instance == null || Ball.Instance.isDunk || GameManager.Instance.State != GameManager.E_State.GAME ||GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            HideArrow();
            return;
        }

        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (isInScreen)
        {
            HideArrow();
        }
        else
        {
            ShowArrow(pos);
            // ShowArrow snaps only on first show; afterwards the marker eases toward the clamped
            // edge point.
            ballArrow.transform.localPosition = Vector3.Lerp(ballArrow.transform.localPosition, pos, Time.deltaTime * 10);
            // The sprite reflects possession: loose ball, player's team, or the other team.
            if (Ball.Instance.Catcher == null)
            {
                sprite.spriteName = "zhandou qiu";
            }
            else
            {
                if (Ball.Instance.Catcher.teamType == E_TeamType.Player)
                {
                    sprite.spriteName = "lvqiu";

                }
                else
                {
                    sprite.spriteName = "hongqiu";
                }
            }
        }
    }

    void HideArrow()
    {
        if (ballArrow.activeSelf)
        {
            ballArrow.SetActive(false);
        }

        arrowTime = 0;
    }


    void ShowArrow(Vector3 pos)
    {
        if (!ballArrow.activeSelf)
        {
            ballArrow.transform.localPosition = pos;
            ballArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Projects a world point through GameCamera's main camera into viewport coordinates and scales
    /// them by uiWidth and uiHeight. Points off screen are clamped to a 52-unit margin, and the
    /// edge is recorded. Each call overwrites isInScreen, screenIndex, xPos and yPos.
    /// </summary>
    public Vector3 ConvertObjToViewPos(Vector3 obj)
	{
        float height = uiHeight;
        float width = uiWidth;
		isInScreen = true;

		Vector3 viewportPos = GameCamera.Instance.MainCamera.WorldToViewportPoint(obj);

		int size = 52;
		int frame = 52;

		// Positive z means the point is in front of the camera.
		if (viewportPos.z > 0)
		{
			// Horizontally a point counts as off screen within 52 units of either side. With width
			// 720, viewport x 0.05 gives 36 < 52, so x clamps to 52 with edge 0.
			if (viewportPos.x * width < size)
			{
				xPos = size;
				screenIndex = 0;
				isInScreen = false;
			}
			else if ((width - viewportPos.x * width) < size)
			{
				xPos = width - size;
				screenIndex = 1;
				isInScreen = false;
			}
			else
			{
				xPos = viewportPos.x * width;
			}

			// Vertically only points beyond the border are clamped, to 52 from the bottom or top.
			// When both axes are out, the vertical edge overwrites screenIndex.
			if (viewportPos.y * height < 0)
			{
				yPos = frame;
				screenIndex = 2;
				isInScreen = false;
			}
			else if (height * (1 - viewportPos.y) < 0)
			{
				yPos = height - frame;
				screenIndex = 3;
				isInScreen = false;
			}
			else
			{
				yPos = viewportPos.y * height;
			}

			// A y of exactly 0 also pushes x to the nearer side margin.
			if (yPos <= 0)
			{
				if (xPos < width / 2)
				{
					xPos = size;
				}
				else
				{
					xPos = width - size;
				}
			}

			return new Vector3(xPos, yPos,0);
		}
		else
		{
			// Behind the camera the projection is mirrored, so x is negated and the point is
			// placed on the bottom margin as off screen. Viewport x -0.3 at width 720 gives 216;
			// any positive x pins to 52 and x below -1 pins to width-52.
			screenIndex = 5;
			isInScreen = false;
			if ((-viewportPos.x) * width < 0)
			{
				xPos = size;
			}
			else if (width+viewportPos.x * width < 0)
			{
				xPos = width - size;
			}
			else
			{
				xPos = (-viewportPos.x) * width;
			}

			
					yPos = frame;


			return new Vector3(xPos, yPos,0);
		}
	}
}
