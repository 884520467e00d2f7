/*
 * Sets up a court player. Awake attaches the movement, bump and animator controllers and the
 * optional sprint and run effects. Init loads team data, then picks an AI or player direction
 * controller, and ResetPos or ResetHalf place the player on its court point. Joystick input passes
 * through SetMaxSpeed and SetMinSpeed into the bump controller's desired direction and speed. The
 * MoveType setter reports each accepted state to OnStateChange, and StartWhite and Update share
 * the flash fields to fade a shader value on the skinned mesh twice.
 */
using UnityEngine;
using System;

//战斗中的人物类
public class Actor : MonoBehaviour
{
    [NonSerialized]
    public int teamId;                              //队伍ID
    [NonSerialized]
    public int teamPlayerId;                        //队伍内部ID
    [NonSerialized]
    public E_TeamType teamType;                     //队伍类型
    [NonSerialized]
    public E_ActorType actorType;                   //角色类型
    [NonSerialized]
    public int actorId;                             //角色ID（用于位置）
    [NonSerialized]
    public GameObject shadowObj;                    //角色的阴影
    /// <summary>
    /// Written only through the MoveType setter, which filters some transitions.
    /// </summary>
    private E_MoveType moveType;                    //移动状态
    public System.Action<E_MoveType> OnStateChange; //状态切换函数
    [NonSerialized]
    public MoveController moveController;           //移动状态控制器
    [NonSerialized]
    public BumpController bumpController;           //移动状态控制器
    [NonSerialized]
    public AnimatorController animatorController;   //动画状态控制器
    [NonSerialized]
    public DirectionController directionController; //方向控制器
    public int[] aiGroup;                           //AI组
    public _Scripts.CsvData.RoleAttri roleAttri; //角色属性数据
    public _Scripts.CsvData.RoleActionAttri roleActionAttri; //角色动作属性数据
    public Transform basketballBone;                //篮球节点
    [NonSerialized]
    public int basketId;                            //扣篮动作ID
    [NonSerialized]
    public int dunkId;                              //扣篮动作ID
    private GameObject sprintFx;
    private GameObject runFx;
    /// <summary>
    /// Assigning Sprinting or Runing while in Hold is dropped entirely, with no callback and no
    /// change. Any other assignment always calls OnStateChange, even when the value equals the
    /// current state, but the field changes only when it differs.
    /// </summary>
    public E_MoveType MoveType
    {
        get
        {
            return moveType;
        }
        set
        {
            //在冲刺和跑动的时候不把Hold切过去
            if (moveType == E_MoveType.Hold && (value == E_MoveType.Sprinting || value == E_MoveType.Runing))
            {
                //如果已经是Hold状态了 无条件不切换.
            }
            else
            {
                OnStateChange(value);
                //只有和自身的状态不一样的时候才切换
                if (moveType != value)
                {
                    moveType = value;
                }
            }
        }
    }

    /// <summary>
    /// Flash state: whiteNum and lineNum cache shader property ids from Awake, whiteTime counts
    /// down from 1, and whiteNumNow counts finished fades.
    /// </summary>
    private SkinnedMeshRenderer skin;
    int whiteNum;
    int lineNum;
    bool isWhite;
    float whiteTime;
    /// <summary>
    /// At 2, each fade from 1 to below 0 takes about half a second.
    /// </summary>
    float whiteSpeed = 2f;
    int whiteNumNow;
    private Vector3 dirPos;

    /// <summary>
    /// The effect objects are created only when QualityManager allows effects, so sprintFx and
    /// runFx may stay null; the show and hide methods below check for that.
    /// </summary>
    void Awake()
    {
        gameObject.GetComponentInChildren<Animator>().gameObject.AddComponent<GetAnimationEvent>();
        moveController = gameObject.AddComponent<MoveController>();
        bumpController = gameObject.AddComponent<BumpController>();
        animatorController = gameObject.AddComponent<AnimatorController>();
        basketballBone = HelpUtil.FindHideChildGameObject(transform, "Basketball");

        if (QualityManager.isShowFx())
        {
            sprintFx = Instantiate(Resources.Load("Fx/effect_speedLine01")) as GameObject;
            sprintFx.transform.parent = transform;
            sprintFx.transform.localPosition = Vector3.zero;
            sprintFx.transform.localScale = Vector3.one;

            runFx = Instantiate(Resources.Load("Fx/effect_run01")) as GameObject;
            runFx.transform.parent = transform;
            runFx.transform.localPosition = Vector3.zero;
            runFx.transform.localScale = Vector3.one;
        }

        skin = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        whiteNum = Shader.PropertyToID("_White");
        lineNum = Shader.PropertyToID("_ONOFF");
    }

    /// <summary>
    /// Turns _White fully on and _ONOFF off, then restarts the countdown. whiteNumNow starts at 0,
    /// so Update plays two fades before StopWhite restores both values.
    /// </summary>
    public void StartWhite()
    {
        isWhite = true;
        skin.material.SetFloat(whiteNum, 1);
        skin.material.SetFloat(lineNum, 0);
        whiteTime = 1;
        whiteNumNow = 0;
    }

    public void StopWhite()
    {
        isWhite = false;
        skin.material.SetFloat(whiteNum, 0);
        skin.material.SetFloat(lineNum, 1);
    }

    /// <summary>
    /// Trace: whiteTime drops by deltaTime times 2 each frame. The first time it goes below 0,
    /// whiteNumNow becomes 1 and whiteTime returns to 1; the second time it calls StopWhite, about
    /// one second in total.
    /// </summary>
    void Update()
    {
        if (isWhite)
        {
            if (whiteTime > 0)
            {
                whiteTime -= Time.deltaTime * whiteSpeed;
                skin.material.SetFloat(whiteNum, whiteTime);
                if (whiteTime < 0)
                {
                    if (whiteNumNow < 1)
                    {
                        whiteNumNow++;
                        whiteTime = 1;
                    }
                    else
                    {
                        StopWhite();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化角色Actor
    /// </summary>
    public void Init()
    {
        //设置角色属性
        SetTeam();
        //为AI添加AI的方向控制器，否则为玩家添加玩家的方向控制器
        if (actorType == E_ActorType.Ai)
        {
            // actorType must be set before Init. AI actors get an initialised AIDirection, which
            // ResetPos later casts and resets, so Init must run before ResetPos for AI actors.
            directionController = gameObject.AddComponent<AIDirection>();
            (directionController as AIDirection).Init();
        }
        else
        {
            directionController = gameObject.AddComponent<PlayerDirection>();
        }
        //初始化移动状态的方向速度决断器
        moveController.Init();
    }

    /// <summary>
    /// 设置角色的战斗属性
    /// </summary>
    public void SetTeam()
    {
        // When no team row exists, the method returns at once and aiGroup and both attribute
        // fields keep their previous values.
        _Scripts.CsvData.Team teamData = _Scripts.CsvDataUtil.CsvUtils.GetTeam(teamId, teamPlayerId);
        if (teamData == null)
        {
            return;
        }
        // Copies exactly four entries, so teamData.aiGroup must hold at least four.
        aiGroup = new int[4];
        for (int i = 0; i < aiGroup.Length; i++)
        {
            aiGroup[i] = teamData.aiGroup[i];
        }
        //替换AI数据
        if(GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            //玩家的AI，让其固定不动
            if (teamType == E_TeamType.Enmey)
            {
                // In tutorial mode the attribute row is a fixed id chosen by team type instead of
                // the team's own attriID; the action attributes below still come from the team
                // row.
                roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(101);
            }
            else
            {
                roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(102);
            }
        }
        else
        {
            roleAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleAttri(teamData.attriID);
        }

        roleActionAttri = _Scripts.CsvDataUtil.CsvUtils.GetRoleActionAttri(teamData.actionAttriID);
    }

    /// <summary>
    /// 重置战斗位置（进攻/防守边）
    /// isNeedFx:是否在切换场地的时候需要播放出生特效
    /// </summary>
    public void ResetPos(bool isNeedFx = false)
    {
        // Puts the actor on the point PointManager gives for actorId and clears its current speed.
        // Without effects it faces the court origin with the height removed, e.g. from (3,0,-4) it
        // looks along (-3,0,4); with effects it keeps its current rotation.
        HideAllFx();
        Vector3 pos = PointManager.Instance.getPos(actorId);
        transform.position = pos;
        bumpController.speed = 0;
        //正常情况下角色体的前向朝向是它的反方向（根据位置）
        if (!isNeedFx)
        {
            Vector3 dir = Vector3.zero - pos;
            dir.y = 0;
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        // Matching desiredDir to the new facing keeps the bump controller from turning the actor
        // away after the reset.
        bumpController.desiredDir = transform.forward;
        if (actorType == E_ActorType.Ai)
        {
            (directionController as AIDirection).Reset();
        }
        if (isNeedFx)
        {
            //出生强制朝向，不转头
            GameManager.Instance.fxManager.ShowBornFx(actorId);
        }
        else
        {
            GameManager.Instance.fxManager.HideBornInFx(actorId);
        }
        ShowShadow();
    }

    public void HideAllFx()
    {
        HideLineFx();
        HideRunFx();
    }

    public void ShowShadow()
    {
        if (shadowObj != null)
        {
            shadowObj.SetActive(true);
        } 
    }

    public void HideShadow()
    {
        if (shadowObj != null)
        {
            shadowObj.SetActive(false);
        } 
    }

    public void SetLineFx()
    {
        if (sprintFx != null&&!sprintFx.activeSelf)
        {
            sprintFx.SetActive(true);
        }  
    }

    public void HideLineFx()
    {
        if (sprintFx != null && sprintFx.activeSelf)
        {
            sprintFx.SetActive(false);
        } 
    }

    public void SetRunFx()
    {
        if (runFx != null && !runFx.activeSelf)
        {
            runFx.SetActive(true);
        } 
    }

    public void HideRunFx()
    {
        if (runFx != null && runFx.activeSelf)
        {
            runFx.SetActive(false);
        } 
    }

    /// <summary>
    /// 根据方向使Actor全速前进
    /// </summary>
    public void SetMaxSpeed(Vector2 pos)
    {
        // The tutorial stop flag blocks only the local player's input; AI calls always go through.
        if(actorType == E_ActorType.MyPlayer) { 
            if (GameManager.Instance.isPlayerTutorStop){
                return;
            }
        }
    	// Joystick x and y map to world x and z, so (0,1) points along +z. Speed is always set to
    	// maxSpeed whatever the stick's length.
    	bumpController.desiredDir = new Vector3(pos.x, 0, pos.y);
        bumpController.desiredSpeed = bumpController.maxSpeed;
        if (actorType == E_ActorType.MyPlayer)
        {
            // The direction marker sits at the player's feet (y forced to 0) and faces the input
            // direction.
            if (!GameManager.Instance.dirObj.activeSelf)
            {
                GameManager.Instance.dirObj.SetActive(true);
            }
            dirPos = this.transform.position;
            dirPos.y = 0;
            GameManager.Instance.dirObj.transform.position = dirPos;
            GameManager.Instance.dirObj.transform.rotation = Quaternion.LookRotation(new Vector3(pos.x, 0, pos.y));
        }
    }


    public void ResetSpeed()
    {
        // Clears current and bump speed as well as the desired values, so the actor stops at once
        // instead of slowing down.
        bumpController.desiredDir = Vector3.zero;
        bumpController.desiredSpeed = 0;
        bumpController.speed = 0;
        bumpController.bumpSpeed = 0;
    }

    /// <summary>
    /// 根据方向使Actor行进速度为0
    /// </summary>
    public void SetMinSpeed(Vector2 pos)
    {
        // Only the desired values are cleared, so the bump controller brings the current speed
        // down itself; the player's direction marker is hidden.
        bumpController.desiredDir = Vector3.zero;
        bumpController.desiredSpeed = 0;
        if (actorType == E_ActorType.MyPlayer)
        {
            GameManager.Instance.dirObj.SetActive(false);
        }
    }
    //求两点之间的距离平方
    public float SqrDisTarget(Transform target)
    {
        // Returns the squared distance, which avoids a square root; compare it with squared
        // ranges, e.g. 4 for a range of 2.
        return Vector3.SqrMagnitude(target.transform.position - transform.position);
    }

    //求两点之间的距离平方
    public float SqrDisTarget(Vector3 target)
    {
        return Vector3.SqrMagnitude(target - transform.position);
    }

    //比赛半场结束初始化函数
    public void ResetHalf()
    {
        // Setting Idle first fires OnStateChange. The move controller is then reset, and ResetPos
        // runs without effects, so the actor faces the court origin.
        MoveType = E_MoveType.Idle;
        moveController.ResetInit();
        ResetPos();
    }
}
