/*
 * Issue 3: a game flow that goes on only when an NGUI tween finishes on the frame loop.
 * The chosen flow is a dialog's close through its ControlStateController: UIDialog.Close starts
 * the controller's dismiss tween group, and only when those tweens have run out (a Once tween
 * disables itself at its end, the moment NGUI runs its onFinished) does ControlStateController.Update
 * report OnDismissComplete, on which UIDialog takes the dialog off the back-key stack and destroys
 * it. Until then the back key still goes to the dialog; after it the back key reaches the home
 * screen (exit query). No src code subscribes to a tween's onFinished directly (only
 * LanguageSelection uses EventDelegate, on a popup list), and ChangeUI's black transition times its
 * doneAction with Invoke, not with the tween's end, so this is the flow that rests on the tween.
 * The dialog prefabs are placeholders, so the test gives the rank-info dialog's prefab the
 * controller and its bring-in/dismiss tweens (groups 2 and 1) that the real prefab carries.
 */
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

public class UiFlowTests
{
    [Fact]
    public void DialogLeavesTheBackStackOnlyWhenItsDismissTweenFinishes()
    {
        Play.Start();
        GameObject prefab = (GameObject)Resources.Load("UI/Dialog/DialogInfo");
        prefab.AddComponent<ControlStateController>();
        TweenScale bringIn = prefab.AddComponent<TweenScale>();
        bringIn.tweenGroup = 2;
        bringIn.duration = 0.3f;
        bringIn.from = Vector3.zero;
        TweenScale dismiss = prefab.AddComponent<TweenScale>();
        dismiss.tweenGroup = 1;
        dismiss.duration = 0.5f;
        dismiss.to = Vector3.zero;

        ((StartMenu)ShellManager.Instance.menuMap[E_MenuType.StartMenu]).InfoAction();
        DialogInfo dialog = Object.FindObjectOfType<DialogInfo>();
        StandIn.RunFrames(15);
        Assert.Equal(ControlStateController.ControlState.Active, dialog.controller.State);

        Play.PressBack();
        StandIn.RunFrames(5);
        Assert.True(dialog != null && BackKeyManager.Instance.isHasDialog());
        Assert.NotEqual(Vector3.one, dialog.transform.localScale);

        StandIn.RunFrames(15);
        Assert.True(dialog == null);
        Assert.False(BackKeyManager.Instance.isHasDialog());
        Play.PressBack();
        Assert.Equal("DialogExit(Clone)", Object.FindObjectOfType<DialogQuery>().name);
        Assert.Empty(StandIn.Exceptions);
    }
}
