/*
 * Shows a brief score banner after a match. Set records the result and scores, pauses the game
 * timer, shows one of three backgrounds and schedules CloseAction two seconds later. For a draw,
 * CloseAction fades to black and invokes the stored callback. Otherwise it routes to the easy
 * result dialog, a role or ball video-reward offer, the card dialog or the progress view.
 */
using System;
using DG.Tweening;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

public class DialogScore1 : UIDialog
{
    public GameObject bg0;
    public GameObject bg1;
    public GameObject bg2;

    private int _score0;
    private int _score1;
    
    private Action _action;

    private bool isDraw;
    private bool _isWin;

    public void Set(bool isWin, Action action,int score0, int score1, bool isDrawMode)
    {
        noBack = true;
        
        if (Ball.Instance != null)
        {
            Ball.Instance.ResetResult();
        }
        noBack = true;

        if (score0 == score1)
        {
            isDraw = true;
        }

        _isWin = isWin;

        _score0 = score0;
        _score1 = score1;
        
        _action = action;
        
        GameManager.Instance.isStopUpdateTime = true;
        
        // Draw mode uses bg2; otherwise equal scores show bg0 and any other score shows bg1.
        if (isDrawMode)
        {
            bg2.SetActive(true);
        }else
        {
            if (isDraw)
            {
                bg0.SetActive(true);
            }
            else
            { 
                bg1.SetActive(true);
            }
        }
        
        // Invoked by method name, so the string must match CloseAction.
        Invoke("CloseAction", 2);
    }

    public override void CloseAction()
    {
        Close();
        // For a draw the timer stays paused until DrawFinalClose runs after the black transition.
        if (isDraw)
        {
            ShellManager.Instance.PlayBlack(DrawFinalClose, 1);
        }
        else
        {
            GameManager.Instance.isStopUpdateTime = false;
            // A zero from GetVersion29 always leads to the easy result dialog, win or lose.
            if (Platform.GetVersion29() == 0)
            {
                ShellManager.Instance.ShowDialogResultEasy(_action, _isWin, _score0, _score1);
            }
            else
            {
                if (_isWin)
                {
                    //关闭展示GameMeun
                    ShellManager.Instance.HideGameMenu();

                    int levelNum = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

                    // Level tables are zero-based, so TaskLevel 1 reads entry 0.
                    int roleId = CsvUtils.GetLevelVideoRole(levelNum - 1);
                    int ballId = CsvUtils.GetLevelVideoBall(levelNum - 1);

                    // An unowned role is offered before an unowned ball, and each offer returns so
                    // at most one is shown.
                    if (roleId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleId))
                    {
                        ShellManager.Instance.ShowDialogAdRewardNew(roleId, 0);
                        return;
                    }

                    if (ballId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballId))
                    {
                        ShellManager.Instance.ShowDialogAdRewardNew(ballId, 1);
                        return;
                    }

                    // The card dialog needs a key from this match and a saved CardNum of exactly
                    // 3.
                    if (GameManager.Instance.isGetKey && LocalDataManager.GetLocalData(LocalDataType.CardNum, 0) == 3)
                    {
                        ShellManager.Instance.ShowDialogOpenCard(true);
                    }
                    else
                    {
                        ShellManager.Instance.ShowProgress();
                    }
                }
                else
                {
                    ShellManager.Instance.ShowDialogResultEasy(_action, _isWin, _score0, _score1);
                }
            }
        }
    }

    /// <summary>
    /// Resumes the timer and invokes the stored callback if one was given.
    /// </summary>
    private void DrawFinalClose()
    {
        GameManager.Instance.isStopUpdateTime = false;
        _action?.Invoke();
    }
}
