/*
 * Runs the camera as a state machine: one CameraState per E_State, with exactly one active at a
 * time. Start builds every state from a named child transform and then enters Ready. All public
 * Switch methods pass through SwitchState. It may redirect Ready, deactivates the old state, sets
 * the slow/force flags and activates the new state with an optional actor. Other code reads the
 * active state's target transform through GetDesiredCameraTransform.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摄像机状态机
/// Ready = 0, 准备状态
/// ThirdPerson = 1, 第三人称状态
/// Dunk = 2,
/// Shop = 3,
/// End = 4,
/// ShopScene = 5,
/// Result = 6,
/// Time = 7,
/// ReadyNew = 8,新手引导模式
/// ReadySp = 9,新手引导模式2（必扣）
/// Shot = 10，必进球的摄像机状态1（比3近）
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
    enum E_State
    {
        Ready = 0,
        ThirdPerson = 1,
        Dunk = 2,
        Shop = 3,
        End = 4,
        ShopScene = 5,
        Result = 6,
        Time = 7,
        ReadyNew = 8,
        ReadySp = 9,
        Shot = 10,
    }
    /// <summary>
    /// After every switch, isSlowChange equals the isSlow argument and isForceChange is its
    /// opposite. Only SetSlow clears isSlowChange later.
    /// </summary>
    public bool isSlowChange = false;
    public bool isForceChange = false;
    public bool isPressInScene = false;
    /// <summary>
    /// Filled in Start, so SwitchState before Start throws on the dictionary lookup.
    /// </summary>
    Dictionary<E_State, CameraState> States = new Dictionary<E_State, CameraState>();
    public CameraState State { get; private set; }

    public bool isShowModel = false;
    public bool isSp = false;//先识别一定点

    #region Unity 生命周期

    private void Awake()
    {
    }

    void Start()
    {
        // Each state gets the child transform with the matching name. A missing child passes null
        // into that state's constructor.
        States.Add(E_State.ThirdPerson, new CameraState3RD(transform.Find("3RDCamera")));
        States.Add(E_State.Dunk, new CameraStateDunk(transform.Find("DunkCamera")));
        States.Add(E_State.Ready, new CameraStateReady(transform.Find("ReadyCamera")));
        States.Add(E_State.Shop, new CameraStateShop(transform.Find("ShopCamera")));
        States.Add(E_State.End, new CameraStateEnd(transform.Find("EndCamera")));
        States.Add(E_State.ShopScene, new CameraStateShopScene(transform.Find("ShopSceneCamera")));
        States.Add(E_State.Result, new CameraStateResult(transform.Find("ResultCamera")));
        States.Add(E_State.Time, new CameraStateTime(transform.Find("TimeCamera")));
        States.Add(E_State.ReadyNew, new CameraStateReadyNew(transform.Find("ReadyNewCamera")));
        States.Add(E_State.ReadySp, new CameraStateReadySp(transform.Find("ReadySpCamera")));
        States.Add(E_State.Shot, new CameraStateShot(transform.Find("ShotCamera")));
        // Ready may still turn into ReadyNew inside SwitchState.
        SwitchState(E_State.Ready);
    }

    #endregion

    #region 状态切换

    public void StartDunk(Actor actor)
    {
        SwitchState(E_State.Dunk, actor);
    }

    void EndDunk(Actor actor)
    {
        SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
    }

    /// <summary>
    /// Returns null until Start has activated the first state.
    /// </summary>
    public Transform GetDesiredCameraTransform()
    {
        if (State != null)
            return State.GetDesiredCameraTransform();
        else
            return null;
    }

    public void Switch3RD()
    {
        SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0]);
    }

    public void Switch3RDSlow()
    {
        SwitchState(E_State.ThirdPerson, GameManager.Instance.actorList[0], true);
        // After one second, SetSlow clears the slow flag if the camera is still in third person; an
        // earlier slow switch's pending SetSlow is dropped so that it cannot cut this one short.
        CancelInvoke();
        Invoke("SetSlow", 1f);
    }

    void SetSlow()
    {
        // If another switch happened in the meantime, that switch has already set isSlowChange
        // itself, so it is left as is.
        if (State == States[E_State.ThirdPerson])
        {
            isSlowChange = false;
        }
    }

    public void SwitchShot()
    {
        SwitchState(E_State.Shot, GameManager.Instance.actorList[0], true);
    }

    public void SwitchReadyNow()
    {
        SwitchState(E_State.Ready);//判断是否为新手环境
    }

    public void SwitchReady()
    {
        SwitchState(E_State.Ready, null, true);//判断是否为新手环境
    }

    public void SwitchShop()
    {
        // A GetVersion30 value of 0 makes the shop transition slow; any other value makes it
        // immediate.
        if (Platform.GetVersion30() == 0)
        {
            SwitchState(E_State.Shop, null, true);
        }
        else
        {
            SwitchState(E_State.Shop);
        }
    }

    public void SwitchShopScene()
    {
        SwitchState(E_State.ShopScene, null, true);
    }

    public void SwitchReadySp()
    {
        isSp = true;
        // isSp stays true only while ReadySp is the state last entered; SwitchState clears it for
        // every other state.
        SwitchState(E_State.ReadySp, null, true);
    }

    public void SwitchEnd()
    {
        SwitchState(E_State.End);
    }

    public void SwitchResult()
    {
        SwitchState(E_State.Result);
    }

    public void SwitchTime()
    {
        SwitchState(E_State.Time);
    }

    /// <summary>
    /// Forwards drag input to the shop scene state even when another state is active.
    /// </summary>
    public void OnDragScene(Vector2 delta)
    {
        (States[E_State.ShopScene] as CameraStateShopScene).onDrag(delta);
    }

    #endregion

    private void SwitchState(E_State InState, Actor actor = null, bool isSlow = false)
    {
        // A GetVersion30 value of 1 turns every Ready request into ReadyNew.
        if (Platform.GetVersion30() == 1)
        {
            if (InState == E_State.Ready)
            {
                InState = E_State.ReadyNew;
            }
        }

        if (InState != E_State.ReadySp)
        {
            isSp = false;
        }
        //切换状态
        if (State != null)
        {
            State.Deactivate();
        }
        isSlowChange = isSlow;
        // isForceChange is always set to the opposite of isSlow.
        if (isSlow == false)
        {
            isForceChange = true;
        }
        else
        {
            isForceChange = false;
        }
        // The new state is activated only after the old one is deactivated and the flags are set.
        State = States[InState];
        State.Activate(actor);

    }
}


/// <summary>
/// Activate and Deactivate do nothing by default. Every state must supply
/// GetDesiredCameraTransform.
/// </summary>
public abstract class CameraState
{

    #region virtual method

    public virtual void Activate(Actor actor) { }
    public virtual void Deactivate() { }
    public abstract Transform GetDesiredCameraTransform();

    #endregion
}

public class CameraState3RD : CameraState
{

    Transform DefaultPos;
    Transform DefaultLookat;
    Transform posTs;
    Transform lookAtTs;
    Transform OffsetTransform;
    Transform actorTs;

    GameObject Offset3RD;
    GameObject OffsetPos;
    GameObject OffsetLookat;

    /// <summary>
    /// Builds three helper objects under the state's transform. The 3RDPos and 3RDDir children give
    /// the camera and look-at offsets from the actor.
    /// </summary>
    public CameraState3RD(Transform ts)
    {
        posTs = ts.Find("3RDPos");
        lookAtTs = ts.Find("3RDDir");
        Offset3RD = new GameObject("CameraOffset3rd");
        OffsetPos = new GameObject("CameraPos3rd");
        OffsetLookat = new GameObject("CameraDir3rd");
        OffsetTransform = Offset3RD.transform;
        OffsetTransform.parent = ts.transform;
        DefaultPos = OffsetPos.transform;
        DefaultLookat = OffsetLookat.transform;
        DefaultPos.parent = ts.transform;
        DefaultLookat.parent = ts.transform;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
    }

    #region implement CameraState

    public override Transform GetDesiredCameraTransform()
    {
        // The children's world positions are added to the actor's position as offsets. Example:
        // actor at (10,0,5) and 3RDPos at (0,8,-12) put the camera at (10,8,-7).
        DefaultPos.transform.position = actorTs.transform.position + posTs.transform.position;
        DefaultLookat.transform.position = actorTs.transform.position + lookAtTs.transform.position;
        OffsetTransform.position = DefaultPos.position;
        OffsetTransform.LookAt(DefaultLookat.position);
        return OffsetTransform;
    }

    /// <summary>
    /// Needs a non-null actor; every caller that enters ThirdPerson passes actorList[0].
    /// </summary>
    public override void Activate(Actor actor)
    {
        base.Activate(actor);
        actorTs = actor.transform;
        // Sets field of view and clip planes on each activation; other states may change them.
        GameCamera.Instance.MainCamera.fieldOfView = 90f;

        GameCamera.Instance.MainCamera.nearClipPlane = 3;
        GameCamera.Instance.MainCamera.farClipPlane = 3200;
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    #endregion
}
