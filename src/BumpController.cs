/*
 * Moves an actor every physics step and resolves its contact with opposing actors. FixedUpdate
 * runs three steps in order: collision, then turning toward desiredDir, then movement toward
 * desiredSpeed. All three are skipped while GameManager reports any of its stop flags. When two
 * spheres overlap, a snapshot of each side is taken before either side reacts. Both controllers
 * then choose an outcome from facing, MoveType order and actor type: knockback, a stolen ball or a
 * sprint boost. Each outcome is applied by assigning actor.MoveType, and OnStateChanged then
 * resets the canMove/canRot/canBump flags and speed limits. Knock-downs and steals involving the
 * player raise saved counters that feed unlocks.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
/// <summary>
/// 碰撞组件
/// </summary>
public class BumpController : MonoBehaviour
{
    Actor actor;

    /// <summary>
    /// Only its radius is read, once, in InitBump, and it becomes the collision distance.
    /// </summary>
    private SphereCollider spCollider;


    /// <summary>
    /// 可运动标记
    /// </summary>
    public bool canMove = false;
    /// <summary>
    /// 可旋转标记
    /// </summary>
    public bool canRot = false;

    public bool canBump = false;//可碰撞标记

    public float deceleration = 2.0f;//减速度
    public float acceleration = 1.0f;//加速度
    public float minAngularSpeed = 4.0f;//最小转身速度
    private float maxAngularSpeed = 40.0f;//最大转身速度

    float angularSpeed;

    public float maxSpeed = 150.0f;//最大速度
    /// <summary>
    /// Current forward speed in units per second. UpdatePos eases it toward desiredSpeed, and
    /// GetVelocity turns it into a per-step move.
    /// </summary>
    public float speed;
    public Vector3 desiredDir;//期望朝向
    public float desiredSpeed;//期望速度

    public bool IsBallCatcher { get => Ball.Instance.IsBallCatcher(actor); }

    public float minSpeed = 0;//最小速度

    /// <summary>
    /// Knockback direction and strength. The bump reactions set them, and entering Hold, Runing or
    /// Sprinting sets bumpSpeed back to 0.
    /// </summary>
    public Vector3 bumpDir;//碰撞速度方向
    public float bumpSpeed = 0;

    /// <summary>
    /// Becomes true once InitBump has cached radius, opList and the jittered maxSpeed.
    /// </summary>
    bool isBumpInited = false;//初始化标记
    List<Actor> opList;//对面角色列表
    float radius;//碰撞半径
    int bumpFly = 0;
    float overallMaxSpeed = 150.0f;

    #region Unity 生命周期

    private void Awake()
    {
        actor = GetComponent<Actor>();
        spCollider = GetComponent<SphereCollider>();
        // From here on, OnStateChanged rebuilds the movement flags and limits whenever the actor
        // reports a state change.
        actor.OnStateChange += OnStateChanged;
    }

    private void FixedUpdate()
    {
        // Collision runs before UpdatePos, so the test uses this step's speed and the position
        // before the move.
        if (!GameManager.Instance.isStop && !GameManager.Instance.isFive && !GameManager.Instance.tutorStepStart)
        {
            BumpTest();
            UpdateRot();//旋转
            UpdatePos();//移动
        }
    }

    #endregion

    #region 私有方法

    /// <summary>
    /// Falls linearly as speed rises, then is clamped. Example with min 4, max 40, minSpeed 0 and
    /// maxSpeed 150: speed 0 gives 40-4=36, speed 75 gives 40-(4+18)=18, and speed 150 gives 0,
    /// which the clamp raises to 4.
    /// </summary>
    public float GetAngularSpeed()
    {
        return Mathf.Clamp
        (maxAngularSpeed - (minAngularSpeed + speed * (maxAngularSpeed - minAngularSpeed) / (maxSpeed - minSpeed))
        , minAngularSpeed, maxAngularSpeed);
    }

    /// <summary>
    /// Gives the move for one step, not a per-second velocity: forward motion plus knockback,
    /// scaled by Time.deltaTime. Inside FixedUpdate, Time.deltaTime is the fixed step.
    /// </summary>
    public Vector3 GetVelocity()
    {
        return (transform.forward * speed + bumpDir * bumpSpeed) * Time.deltaTime;
    }

    /// <summary>
    /// 初始化碰撞
    /// </summary>
    void InitBump()
    {
        // Runs only once, on the first BumpTest with canBump set. Later changes to the team list
        // or to the collider radius are not picked up.
        if (!isBumpInited)
        {
            isBumpInited = true;
            radius = spCollider.radius;
            opList = GameManager.Instance.GetActor(false, actor.teamType);
            // The float overload of Random.Range is used, so the cap lands somewhere in [-5, 5]
            // around the stat. OnStateChanged replaces it with the plain stat on Idle, Runing,
            // Sprinting or Hold.
            maxSpeed = actor.roleAttri.m_MaxSpeed + UnityEngine.Random.Range(-5, 5f);
        }
    }

    //碰撞检测
    void BumpTest()
    {
        if (!canBump) return;
        InitBump();

        //碰撞检测是以下一帧的Pos位置作为碰撞检测依据的
        float moveDis = GetVelocity().magnitude;//移动距离
        // Only this actor's radius and move length count; the target's radius does not. Example:
        // radius 1 and a move of 0.5 give 1.5, squared 2.25. A target 1.4 away (1.96) is a hit.
        float maxDis = radius + moveDis;
        float bumpMaxDis = maxDis * maxDis;

        if (opList == null)
        {
            return;
        }

        // Only the first overlapping opponent in list order is handled in a step; the early return
        // skips the rest.
        for (int i = 0; i < opList.Count; i++)
        {
            BumpController target = opList[i].bumpController;
            if (!target.canBump) continue;
            var disV = target.transform.position - transform.position;
            float sqrMag = disV.sqrMagnitude;
            if (sqrMag < bumpMaxDis)//两个角色距离在总半径内 true
            {
                // The sum of both per-step moves is stored as BumpData.velocity for both sides.
                var vel = GetVelocity() + target.GetVelocity();

                //得到缓冲后的重新定位的碰撞面上点
                Vector3 hitPoint = transform.position + disV.normalized * radius;
                GameManager.Instance.fxManager.ShowBump(hitPoint);

                // Both snapshots are built before either OnBump runs, so the target reacts to the
                // states as they were before the collision, not to this side's new state.
                BumpData dataSelf = GenBumpData(this, target, hitPoint, vel);
                BumpData dataTarget = GenBumpData(target, this, hitPoint, vel);
                OnBump(target, dataSelf);
                target.OnBump(this, dataTarget);
                return;
            }
        }
    }

    void UpdateRot()
    {
        if (canRot)
        {
            // The blend factor is the step times the angular speed, e.g. 0.02×36=0.72 of the way
            // per step. Vector3.Lerp clamps factors above 1.
            Vector3 rotatedVector = Vector3.Lerp(transform.forward, desiredDir, Time.deltaTime * GetAngularSpeed());
            // Skips the zero vector, which occurs when forward and desiredDir are opposite at the
            // midpoint; Quaternion.LookRotation cannot use a zero direction.
            if (transform.forward != desiredDir && rotatedVector != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(rotatedVector, Vector3.up);
            }
        }
    }

    void UpdatePos()
    {
        if (canMove)
        {
            bool isAccelerating = speed < desiredSpeed;
            float currentAcceleration = isAccelerating ? acceleration : deceleration;

            // When slowing below 10, speed drops to 0 before the Lerp. With desiredSpeed 0 this
            // stops the actor at once instead of letting it creep.
            if (!isAccelerating && speed < 10)
            {
                speed = 0;
            }
            speed = Mathf.Lerp(speed, desiredSpeed, currentAcceleration * Time.deltaTime);
            // While knocked back, only the knockback vector moves the actor. Forward speed keeps
            // easing but is not applied.
            if (actor.MoveType == E_MoveType.Bump)
            {
                transform.Translate(bumpDir * bumpSpeed * Time.deltaTime, Space.World);
            }
            else
            {
                transform.Translate(GetVelocity(), Space.World);
            }
        }
    }

    void OnStateChanged(E_MoveType type)
    {
        // A notification whose type equals the current MoveType changes nothing.
        if (type != actor.MoveType)
        {
            if (actor.actorType == E_ActorType.MyPlayer)
            {
                if (type == E_MoveType.Runing)
                    ShellManager.Instance.StartHideHand();
            }
            switch (type)
            {
                case E_MoveType.Idle:
                    maxSpeed = actor.roleAttri.m_MaxSpeed;
                    canBump = true;
                    canMove = true;
                    canRot = true;
                    break;
                case E_MoveType.Fly:
                case E_MoveType.Dunk:
                case E_MoveType.Win:
                case E_MoveType.Lose:
                case E_MoveType.Shot:
                    canBump = false;
                    canMove = false;
                    canRot = false;
                    break;
                // canMove is left as it was, so UpdatePos keeps sliding the actor along bumpDir.
                case E_MoveType.Bump:
                    canRot = false;
                    canBump = false;
                    break;
                // Minimum and maximum turn speed are equal here, so GetAngularSpeed returns the
                // with-ball turn speed at any speed.
                case E_MoveType.Hold:
                    canRot = true;
                    canBump = true;
                    minSpeed = 0;
                    maxSpeed = actor.roleAttri.m_MaxSpeedWithBall;
                    acceleration = actor.roleAttri.m_AccelWithBall;
                    minAngularSpeed = actor.roleAttri.m_TurnSpeedWithBall;
                    maxAngularSpeed = actor.roleAttri.m_TurnSpeedWithBall;
                    bumpSpeed = 0;
                    break;
                case E_MoveType.Runing:
                    canRot = true;
                    canBump = true;
                    maxSpeed = actor.roleAttri.m_MaxSpeed;
                    acceleration = actor.roleAttri.m_Accel;
                    minAngularSpeed = actor.roleAttri.m_TurnSpeedMin;
                    maxAngularSpeed = actor.roleAttri.m_TurnSpeedMax;
                    bumpSpeed = 0;
                    break;
                case E_MoveType.Sprinting:
                    canRot = true;
                    canBump = true;
                    minSpeed = 0;
                    maxSpeed = actor.roleAttri.m_MaxSpeed;
                    acceleration = actor.roleAttri.m_Accel;
                    minAngularSpeed = actor.roleAttri.m_TurnSpeedMin;
                    maxAngularSpeed = actor.roleAttri.m_TurnSpeedMax;
                    bumpSpeed = 0;
                    break;
                default:
                    canRot = false;
                    canBump = false;
                    canMove = false;
                    break;
            }
        }
    }
    /// <summary>
    /// data.caster is always this actor and data.target the other one. The outcome is picked from
    /// this actor's facing, then from the MoveType order of both, then from this actor's own state.
    /// </summary>
    void OnBump(BumpController target, BumpData data)
    {
        EnterBump(data);
        // Contact more than 120° off this actor's forward means it was hit from behind, and it is
        // knocked back no matter what state it is in.
        if (!data.caster.isAttack)
        {
            Shake();
            BumpBack(data);
            return;
        }

        // The comparison uses E_MoveType's numeric order, so reordering that enum changes who
        // wins.
        if (data.caster.state > data.target.state)
        {
            Shake(true);
            BumpMoveWin(data);
        }
        else if (data.caster.state < data.target.state)
        {
            Shake();
            BumpMoveLose(data);
        }
        else
        {
            // Equal states other than Sprinting and Runing produce only the sound from EnterBump.
            if (actor.MoveType == E_MoveType.Sprinting)
            {
                Shake(true);
                BumpRun(data);
            }
            else if (actor.MoveType == E_MoveType.Runing)
            {
                Shake();
                BumpWalk(data);
            }
        }
    }

    /// <summary>
    /// Camera shake is only for the local player and never during a dunk.
    /// </summary>
    void Shake(bool isBig = false)
    {
        if (actor.actorType == E_ActorType.MyPlayer)
        {
            if (Ball.Instance.isDunk) return;
            GameCamera.Instance.StartShake(isBig);
        }
    }

    void EnterBump(BumpData data)
    {
        if (actor.actorType == E_ActorType.MyPlayer)
        {
            //播放音效
            if (Ball.Instance.isDunk) return;
            AudioManager.Instance.PlaySound(SoundIds.Game_bump);
        }
    }

    void StatusBumpFly()
    {
        // Counts knock-downs in saved local data and passes the new total to UnlockManager.
        bumpFly = LocalDataManager.GetLocalData(LocalDataType.Bump, 0);
        bumpFly++;
        LocalDataManager.SetLocalData(LocalDataType.Bump, bumpFly);
        //解锁
        UnlockManager.Instance.Unlock(E_UnlockType.Bump, bumpFly);
    }

    /// <summary>
    /// 碰撞击退
    /// </summary>
    void BumpBack(BumpData data)
    {
        // An AI is sent flying with the heavy hit strength; the player only stumbles with the
        // light one. Other actor types only get a new direction.
        switch (actor.actorType)
        {
            case E_ActorType.Ai:
                bumpSpeed = actor.roleAttri.m_HeavyHitStr;
                actor.MoveType = E_MoveType.Fly;
                if (data.isPlayerBump) StatusBumpFly();
                break;
            case E_ActorType.MyPlayer:
                bumpSpeed = actor.roleAttri.m_LightHitStr;
                actor.MoveType = E_MoveType.Bump;
                break;
        }
        // Pushed along the other actor's velocity. If that actor was standing still, the direction
        // is zero and no knockback is applied.
        bumpDir = data.target.vel.Value.normalized;
    }

    /// <summary>
    /// 赢的一方
    /// </summary>
    void BumpMoveWin(BumpData data)
    {
        var type = actor.actorType;
        switch (type)
        {
            case E_ActorType.Ai:
                speed = 0;
                bumpDir = data.target.vel.Value.normalized;
                bumpSpeed = actor.roleAttri.m_LightHitStr;
                actor.MoveType = E_MoveType.Bump;
                break;
            case E_ActorType.MyPlayer:
                // Taking the ball comes before the speed boost. The boost applies only when the
                // loser was not holding the ball.
                if (!CheckBallInterception(data, type))
                {
                    speed = GlobalCsv.Get().role_fireSpeed;
                    GameManager.Instance.fxManager.ShowFire();
                    actor.MoveType = E_MoveType.Sprinting;
                }
                break;
        }
    }

    /// <summary>
    /// 输的一方
    /// </summary>
    void BumpMoveLose(BumpData data)
    {
        var type = actor.actorType;
        switch (type)
        {
            case E_ActorType.Ai:
                bumpSpeed = actor.roleAttri.m_HeavyHitStr;
                actor.MoveType = E_MoveType.Fly;
                if (data.isPlayerBump) StatusBumpFly();
                break;
            case E_ActorType.MyPlayer:
                // A losing player is pushed back with 80% of the light hit strength, which is less
                // than a hit from behind.
                bumpSpeed = actor.roleAttri.m_LightHitStr * 0.8f;
                actor.MoveType = E_MoveType.Bump;
                break;
        }
        bumpDir = data.target.vel.Value.normalized;
    }

    /// <summary>
    /// 双刚
    /// </summary>
    void BumpRun(BumpData data)
    {
        var type = actor.actorType;
        switch (type)
        {
            case E_ActorType.Ai:
                speed = 0;
                bumpSpeed = actor.roleAttri.m_HeavyHitStr;
                // For an AI, the result state depends only on whether the player took part, not on
                // who was hit.
                actor.MoveType = data.isPlayerBump ? E_MoveType.Win : E_MoveType.Lose;
                bumpDir = data.target.vel.Value.normalized;
                if (data.isPlayerBump) StatusBumpFly();
                break;
            case E_ActorType.MyPlayer:
                speed = GlobalCsv.Get().role_fireSpeed;
                GameManager.Instance.fxManager.ShowFire();
                actor.MoveType = E_MoveType.Sprinting;
                break;
        }
    }

    void BumpWalk(BumpData data)
    {
        bumpSpeed = actor.roleAttri.m_LightHitStr;
        bumpDir = data.target.vel.Value.normalized;
        actor.MoveType = E_MoveType.Bump;
    }
    /// <summary>
    /// Called twice per collision with caster and target swapped, so each side gets its own point
    /// of view. The hit point and the summed velocity are shared.
    /// </summary>
    BumpData GenBumpData(BumpController caster, BumpController target, Vector3 hitPoint, Vector3 vel)
    {
        return new BumpData
        {
            caster = GenBumpBuffer(caster, hitPoint),
            target = GenBumpBuffer(target, hitPoint),
            isPlayerBump = caster.actor.actorType == E_ActorType.MyPlayer || target.actor.actorType == E_ActorType.MyPlayer,
            hitPoint = hitPoint,
            velocity = vel,
        };
    }

    /// <summary>
    /// Copies the controller's position, state, velocity parts, facing test and ball ownership at
    /// the moment of contact.
    /// </summary>
    BumpBuffer GenBumpBuffer(BumpController controller, Vector3 pos)
    {
        return new BumpBuffer
        {
            pos = controller.transform.position,
            state = controller.actor.MoveType,
            vel = new BumpVelocity(controller.speed, controller.bumpSpeed, controller.transform.forward, controller.bumpDir),
            isAttack = isForward(pos, controller.transform),
            isHaveBall = controller.IsBallCatcher,
        };
    }

    /// <summary>
    /// A dot product above -0.5 means pos lies within 120° of the transform's forward, so only hits
    /// from behind fail.
    /// </summary>
    bool isForward(Vector3 pos, Transform ts)
    {
        var dir = (pos - ts.transform.position).normalized;
        return Vector3.Dot(ts.forward, dir) > -0.5f;
    }

    /// <summary>
    /// Returns true whenever the other side held the ball. Only a local player actually takes it,
    /// enters Hold and counts a steal.
    /// </summary>
    bool CheckBallInterception(BumpData data, E_ActorType actorType)
    {
        bool result = false;
        if (data.target.isHaveBall)
        {
            result = true;
            if (actorType == E_ActorType.MyPlayer)
            {
                Ball.Instance.Catcher = actor;
                actor.MoveType = E_MoveType.Hold;
                StatusSteal();
            }
        }
        return result;
    }

    public void StatusSteal()
    {
        int steal = LocalDataManager.GetLocalData(LocalDataType.Steal, 0);
        steal++;
        LocalDataManager.SetLocalData(LocalDataType.Steal, steal);
        //解锁
        UnlockManager.Instance.Unlock(E_UnlockType.Steal, steal);
    }

    #endregion
}

public class BumpData
{
    public Vector3 velocity;
    public Vector3 hitPoint;
    public bool isPlayerBump = false;
    public BumpBuffer caster;
    public BumpBuffer target;
}

public class BumpVelocity
{
    public float speed;//速度
    public float bumpSpeed;//碰撞速度
    public Vector3 dir;//方向

    public Vector3 bumpDir;//受擊方向

    public Vector3 Value
    {
        // Uses the same formula as GetVelocity, but Time.deltaTime is read when Value is called.
        get { return (dir * speed + bumpDir * bumpSpeed) * Time.deltaTime; }
    }

    public BumpVelocity(float speed, float bumpSpeed, Vector3 dir, Vector3 bumpDir)
    {
        this.speed = speed;
        this.bumpSpeed = bumpSpeed;
        this.dir = dir;
        this.bumpDir = bumpDir;
    }
}
