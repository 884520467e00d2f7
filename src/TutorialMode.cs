/*
 * Runs the tutorial match. Init reads the tutorial counter kept on the mode manager, picks team
 * sizes and logs a step-start event. EndDunk raises that same counter after a player dunk, logs a
 * win or fail event and reopens the game menu. Platform.GetVersion32 chooses between a two-step
 * and a three-step sequence. IsOver and IsWinner make a match that never ends by itself and is
 * always won.
 */
using _Scripts.UI._UIBase;
using UnityEngine;

public class TutorialMode : ModeState
{
    /// <summary>
    /// Copy of the manager's counter taken in Init; EndDunk reads and raises the manager's counter,
    /// not this copy.
    /// </summary>
    private int tutorNum;

    public override void EndDunk(Actor actor)
    {
        var isTutorialDone = false;
        if (actor.teamType == E_TeamType.Player)
        {
            // The counter lives on the mode manager across matches, so each player dunk moves the
            // next Init on by one step.
            GameManager.Instance.modeManager.tutorNum++;
            // Only the third player dunk or later stores isFirst2 as 0.
            if (GameManager.Instance.modeManager.tutorNum > 2) PlayerPrefs.SetInt("isFirst2", 0);

            // Version 0: count 1 logs Step1_Win and count 2 or more finishes. Other versions: 1
            // logs Step1_Win, 2 logs Step4_Win and only exactly 3 finishes.
            if (Platform.GetVersion32() == 0)
            {
                if (GameManager.Instance.modeManager.tutorNum >= 2)
                {
                    isTutorialDone = true;
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Win");
                }
                else
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1_Win");
                }
            }
            else
            {
                if (GameManager.Instance.modeManager.tutorNum == 3)
                {
                    isTutorialDone = true;
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Win");
                }
                else if (GameManager.Instance.modeManager.tutorNum == 2)
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step4_Win");
                }
                else
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1_Win");
                }
            }
        }
        else
        {
            // A dunk by any non-player team logs a failure and leaves the counter unchanged.
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Fail");
        }

        if (isTutorialDone)
        {
            GameManager.Instance.isStop = true;
            GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();
            // OnEnterGame reopens the same game menu as the else branch, but only after the fade.
            _Scripts.UI._UIBase.ShellManager.Instance.PlayBlack(OnEnterGame, 1);
        }
        else
        {
            _Scripts.UI._UIBase.ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
        }
    }

    private void OnEnterGame()
    {
        _Scripts.UI._UIBase.ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
    }

    public override bool IsOver()
    {
        return false;
    }

    public override bool IsWinner(E_TeamType team)
    {
        return true;
    }

    public override void EndGame()
    {
    }

    public override void Init()
    {
        tutorNum = GameManager.Instance.modeManager.tutorNum;
        if (Platform.GetVersion32() == 0)
        {
            if (tutorNum == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2Start");
                playerNum = 1;
                enemyNum = 1;
            }
        }
        else
        {
            // A count of 3 or more matches no branch here, so playerNum and enemyNum keep the
            // values they already hold.
            if (tutorNum == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else if (tutorNum == 1)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step4Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else if (tutorNum == 2)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2Start");
                playerNum = 1;
                enemyNum = 1;
            }
        }
    }

    public override int GetLevel()
    {
        return 1;
    }
}
