/*
 * Drives one actor's animation each frame from the game state and the actor's movement, and runs
 * two scripted motions: dunks and shots. Awake subscribes StartDunk to the game manager's dunk
 * event; StartDunk sets up the dunk and switches MoveType to Dunk. Update then routes GAME frames
 * to UpdateState, which moves the actor along the dunk curve until it ends or picks an animation
 * from speed and ball possession. Half frames play win or lose poses. StartShot runs a coroutine
 * that holds MoveType at Shot, so UpdateState leaves the shot animation alone until the coroutine
 * sets Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using _Scripts.UI._UIBase;

public class AnimatorController : MonoBehaviour
{
    /// <summary>
    /// 实体
    /// </summary>
    private Actor actor;

    private SphereCollider spCollider;
    /// <summary>
    /// 动画播放器
    /// </summary>
    public Animator animator;// 动画状态机

    /// <summary>
    /// Seconds elapsed in the current dunk, compared against highPointTime, basketPointTime and
    /// dunkLen.
    /// </summary>
    private float dunkTime;
    /// <summary>
    /// 初始坐标
    /// </summary>
    private Vector3 stPos;
    /// <summary>
    /// 结束坐标
    /// </summary>
    private Vector3 endPos;

    private int dunkId;

    /// <summary>
    /// One-shot latches so the highest-point event and the basket animation each fire once per
    /// dunk; StartDunk clears them.
    /// </summary>
    private bool isHighest = false;
    private bool isBasketStart = false;
    private Vector3 nowPos;
    private float highPointTime;
    private float basketPointTime;

    private float dunkLen;

    /// <summary>
    /// Makes the Lose animation start only once per Half phase, so it is not restarted every frame;
    /// Update clears it in GAME.
    /// </summary>
    public bool isPlayLose;

    private void Awake() {
        actor = this.gameObject.GetComponent<Actor>();
        animator = this.gameObject.GetComponentInChildren<Animator>();
        // The event fires for every actor, so StartDunk must check that the passed actor is this
        // one.
        GameManager.Instance.OnEnterDunkAction += StartDunk;
        spCollider = GetComponent<SphereCollider>();
    }

    /// <summary>
    /// 这里传一个_AnimationSpeed进来，就是适应iOS和Android的动作播放速度不一样的问题
    /// </summary>
    public void PlayAnimation(string animName, float _AnimationSpeed = 1f){

        if(animator == null){
            return;
        }

        // The speed set here stays on the animator until the next call, which is why most calls
        // use the default of 1.
        animator.speed = _AnimationSpeed;
        animator.Play(animName);
    }

    private void StartDunk(Actor actor){
        // Ignores dunk events raised for other actors.
        if(actor == this.actor){
            actor.StopWhite();
            GameCamera.Instance.StopShake();
            GameManager.Instance.SetSkinInDunk(false);
            spCollider.enabled = false;
            this.actor.MoveType = E_MoveType.Dunk;
            actor.HideAllFx();
            dunkTime = 0f;
            isHighest = false;
            isBasketStart = false;

            // ==================
            int skinId = GetSkinId();
            // Picks a random dunk from the current skin's dunkAct list; GetSkinId depends on the
            // team.
            int rnd = UnityEngine.Random.Range(0, _Scripts.CsvDataUtil.CsvUtils.GetRole(skinId).dunkAct.Length);
            dunkId = _Scripts.CsvDataUtil.CsvUtils.GetRole(skinId).dunkAct[rnd];
            AnimationPos.Instance.InitDunk(dunkId);
            actor.dunkId = dunkId;
            actor.basketId = _Scripts.CsvDataUtil.CsvUtils.GetDunk(dunkId).basketActID;

            // Frame counts are divided by 30 to get values comparable with dunkTime, which grows
            // by Time.deltaTime; for example 45 gives 1.5.
            highPointTime = _Scripts.CsvDataUtil.CsvUtils.GetDunk(dunkId).touchFrame[0] / 30f;
            basketPointTime = _Scripts.CsvDataUtil.CsvUtils.GetDunk(dunkId).basketActFrame / 30f;
            dunkLen = _Scripts.CsvDataUtil.CsvUtils.GetDunk(dunkId).dunkActFrame / 30f;
            stPos = transform.position;
            // The start point is flattened to the ground so the aim direction stays horizontal.
            stPos.y = 0f;
            Vector3 aimDir = Vector3.zero;
            Vector3 aimPos;
            if(actor.teamType == E_TeamType.Player){
                aimDir = (HelpUtil.defPlayerPos - stPos).normalized;
                // The target point lies on the side of the team's position facing the actor,
                // pulled back by HelpUtil.radius along the approach direction.
                aimPos = HelpUtil.defPlayerPos - HelpUtil.radius * aimDir;
            }else{
                aimDir = (HelpUtil.defEnemyPos - stPos).normalized;
                aimPos = HelpUtil.defEnemyPos - HelpUtil.radius * aimDir;
            }
            // AnimationPos is indexed from zero, so dunk id n uses slot n - 1, the same index
            // GetDunkPos reads later.
            AnimationPos.Instance.SetScaleAndDir(dunkId - 1, highPointTime, stPos, aimPos);
            this.actor.transform.rotation = Quaternion.LookRotation(aimDir);
            GameCamera.Instance.CameraBehaviour.StartDunk(this.actor);
            // Global time scale is changed for the dunk; every Time.deltaTime-based timer in the
            // scene is affected.
            Time.timeScale = _Scripts.CsvDataUtil.CsvUtils.GetDunk(dunkId).dunkLensSpeed[0];

            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), false);


            ShellManager.Instance.HideHand();
        }
    }

    private string getDunkName(int id){
        // Dunk ids are zero-padded to two digits, so id 3 gives the Dunk name followed by "03".
        return MyAnimationName.Dunk + id.ToString("00");
    }

    private float runAnimSpeed = 1.3f;
    /// <summary>
    /// Priority order: Shot does nothing, then Dunk, Bump and Fly override everything; only other
    /// states reach the speed-based choice.
    /// </summary>
    private void UpdateState(){
        if(actor.MoveType == E_MoveType.Shot){
            return;
        }else if(actor.MoveType == E_MoveType.Dunk){
            PlayAnimation(getDunkName(dunkId));
            // Position comes from the precomputed curve at the current dunkTime, before dunkTime
            // advances, so the first frame samples time 0.
            nowPos = AnimationPos.Instance.GetDunkPos(dunkId - 1, dunkTime);
            transform.position = nowPos;
            nowPos.y = 0f;
            dunkTime += Time.deltaTime;
            if(!isHighest && dunkTime > highPointTime){
                isHighest = true;
                GameManager.Instance.OnHighestAction(actor);
            }
            if(!isBasketStart && dunkTime > basketPointTime){
                isBasketStart = true;
                BgManager.Instance.PlayAnim(actor.basketId, LocalDataManager.GetInventoryId(E_InventoryType.Scene), actor.teamType == E_TeamType.Player);
            }
            // The small margin lets the dunk end even if dunkTime lands just under dunkLen because
            // of frame steps.
            if(dunkTime > dunkLen - 1e-2f){
                stPos = transform.position;
                Ball.Instance.ResetDunk(actor.teamType);
                spCollider.enabled = true;
                // Ending order matters: the ball is reset and the collider re-enabled before the
                // exit event, and MoveType goes back to Idle so the next frame uses the
                // speed-based branch.
                GameManager.Instance.OnExitDunkAction(actor);
                dunkTime = 0f;
                actor.MoveType = E_MoveType.Idle;
                if(this.actor.gameObject.activeSelf){
                    StartCoroutine(InitActorLook());
                }
                actor.ShowShadow();
                return;
            }
            // While dunking, effects and shadow stay hidden and the idle timer is held at zero.
            actor.HideAllFx();
            actor.HideShadow();
            idleDuration = 0f;
            return;
        }else if(actor.MoveType == E_MoveType.Bump){
            PlayAnimation(MyAnimationName.Hit);
            idleDuration = 0f;
            return;
        }else if(actor.MoveType == E_MoveType.Fly){
            PlayAnimation(MyAnimationName.Run, 0.5f);
            actor.HideAllFx();
            idleDuration = 0f;
            return;
        }
        bool isCatch = Ball.Instance.IsBallCatcher(actor);
        float speed = actor.bumpController.speed;
        // isRun and isSprint compare bump speed with role thresholds; a ball holder never counts
        // as sprinting, even above sprint speed.
        bool isRun = speed > actor.roleAttri.m_IdleSpeed;
        bool isSprint = speed > actor.roleAttri.m_SprintSpeed && !isCatch;
        E_MoveType moveType = E_MoveType.Idle;
        if(isSprint){
            PlayAnimation(MyAnimationName.Sprint, runAnimSpeed);
            moveType = E_MoveType.Sprinting;
            actor.SetLineFx();
            actor.SetRunFx();
        }else{
            if(!isRun){
            
                if(isCatch){
                    moveType = E_MoveType.Hold;
                    if(isLeft()){
                        PlayAnimation(MyAnimationName.IdleWithBallL);
                    }else{
                    
                        PlayAnimation(MyAnimationName.IdleWithBallR);
                    }
                }else{
                    // The idle timer only grows in the plain idle branch; any other state resets
                    // it to zero.
                    idleDuration += Time.deltaTime;
                    moveType = E_MoveType.Idle;
                    // After 2.5 seconds of continuous idling a cheer animation plays instead, and
                    // the local player's hand hint is shown.
                    if(idleDuration < 2.5f){
                        PlayAnimation(MyAnimationName.Idle);
                    }else{
                        if(actor.actorType == E_ActorType.MyPlayer){

                            ShellManager.Instance.StartShowHand();
                        }
                        PlayAnimation(getIdleName());
                    }
                }
                actor.HideAllFx();
            }else{
                if(isCatch){
                    if(isLeft()){
                        PlayAnimation(MyAnimationName.RunWithBallL, runAnimSpeed);
                    }else{
                        PlayAnimation(MyAnimationName.RunWithBallR, runAnimSpeed);
                    }
                }else{
                    // Run animation speed scales with movement speed: at half of sprint speed
                    // lerpSpeed is 0.5 and curSpeed is 0.5 + 0.5 × 0.8 = 0.9.
                    float lerpSpeed = Mathf.InverseLerp(0f, actor.roleAttri.m_SprintSpeed, speed);
                    float curSpeed = Mathf.Lerp(0.5f, runAnimSpeed, lerpSpeed);
                    PlayAnimation(MyAnimationName.Run, curSpeed);
                }
                // Running with the ball counts as Hold and keeps the line effect; running without
                // it hides that effect.
                moveType = (isCatch ? E_MoveType.Hold : E_MoveType.Runing);
                if(moveType == E_MoveType.Hold){
                    actor.SetLineFx();
                    
                }else{
                    actor.HideLineFx();
                }
                actor.SetRunFx();
            }
        }
        actor.MoveType = moveType;
        if(moveType != E_MoveType.Idle){
            idleDuration = 0f;
        }
    }

    private IEnumerator InitActorLook(){
        yield return new WaitForSeconds(0.1f);
        
    }

    /// <summary>
    /// -1 means no cheer has been chosen; Update resets it in GAME so a new one is picked at the
    /// next Half.
    /// </summary>
    private int showNum = -1;
    /// <summary>
    /// Chooses a cheer once and keeps it for the whole Half phase, unlike getIdleName.
    /// </summary>
    private string getShowName(){
        if(showNum == -1){

            int rnd = UnityEngine.Random.Range(0, _Scripts.CsvDataUtil.CsvUtils.GetRole(GetSkinId()).cheerAct.Length);
            showNum = _Scripts.CsvDataUtil.CsvUtils.GetRole(GetSkinId()).cheerAct[rnd];
        }
        return MyAnimationName.Win + showNum.ToString("00");
    }
    
    private float idleAnimTime = 0f;
    private float idleDuration = 0f;
    private int idleNum = 0;
    private string getIdleName(){
        // Chooses a new random cheer at most once every 5 seconds of real time, so timeScale
        // changes do not affect it.
        if(idleAnimTime < Time.realtimeSinceStartup){
            idleAnimTime = Time.realtimeSinceStartup + 5f;
            int rnd = UnityEngine.Random.Range(0, _Scripts.CsvDataUtil.CsvUtils.GetRole(GetSkinId()).cheerAct.Length);
            idleNum = _Scripts.CsvDataUtil.CsvUtils.GetRole(GetSkinId()).cheerAct[rnd];
            
        }
        return MyAnimationName.Win + idleNum.ToString("00");
    }

    // Update is called once per frame
    void Update()
    {
        // A stopped game forces the plain Idle animation and skips all state updates.
        if(GameManager.Instance.isStop){
            PlayAnimation(MyAnimationName.Idle);
            return;
        }
        if(GameManager.Instance.State == GameManager.E_State.GAME){
            UpdateState();
            if(showNum != -1){
                showNum = -1;
            }
            isPlayLose = false;
        }else if(GameManager.Instance.State == GameManager.E_State.Half){
            idleDuration = 0f;
            E_MoveType moveType = actor.MoveType;
            switch(moveType){
                case E_MoveType.Fly:
                case E_MoveType.Dunk:
                    break;
                default:
                    if(actor.teamType == GameManager.Instance.lastWinTeamType){
                        moveType = E_MoveType.Win;
                        PlayAnimation(getShowName());
                    }else{
                        moveType = E_MoveType.Lose;
                        if(!isPlayLose){
                            isPlayLose = true;
                            PlayAnimation(MyAnimationName.Lose);
                        }
                    }
                    actor.HideAllFx();
                    break;
            }
            actor.MoveType = moveType;
        }
    }

    public void PlayDelayLose(){
        // Calls PlayLose by name after 0.1 seconds, through Unity's Invoke.
        Invoke("PlayLose", 0.1f);
    }

    private void PlayLose(){
        PlayAnimation(MyAnimationName.Lose);
    }

    private float leftTime = 0f;
    private bool leftFlag = false;
    /// <summary>
    /// Returns the side for ball-holding animations, judged from the actor's yaw.
    /// </summary>
    private bool isLeft(){
        // The yaw is re-read at most every 0.5 seconds, so the chosen side cannot flicker from
        // frame to frame.
        if(leftTime < Time.time){
            leftTime = Time.time + 0.5f;
            int angle = (int) actor.transform.localEulerAngles.y;
            // Maps any yaw, including negatives, to 0–359; for example -30 becomes 330.
            angle = (angle % 360 + 360) % 360;
            // Quadrants alternate: 0–89 and 180–269 give false, 90–179 and 270–359 give true; for
            // example 200 gives false.
            if(angle < 90){
                leftFlag = false;
            }else if(angle < 180){
                leftFlag = true;
            }else if(angle < 270){
                leftFlag = false;
            }else{
                leftFlag = true;
            }
        }
        return leftFlag;
    }


    public int GetSkinId(){
        if(actor.teamType == E_TeamType.Player){
            return GameManager.Instance.skinIdPlayer;
        }else{
            return GameManager.Instance.skinIdEnemy;
        }
    }

    /// <summary>
    /// One entry per skin id; ChangeRot multiplies the entry by 3 and adds a direction offset.
    /// </summary>
    private readonly int[] shotArray = { 
        0, 3, 2, 3,
        2, 0, 1, 3,
        3, 3, 3, 1,
        3
    };

    private int shotNum = 0;
    public void StartShot(){
        StartCoroutine(ChangeRot());
        
    }

    private IEnumerator ChangeRot(){
        // Setting Shot first makes UpdateState return early for the whole coroutine.
        actor.MoveType = E_MoveType.Shot;
        int skinId = GetSkinId();
        stPos = transform.position;
        stPos.y = 0f;
        Vector3 aimDir;
        if(actor.teamType == E_TeamType.Player){

            aimDir = (HelpUtil.defPlayerPos - stPos).normalized;
        }else{
            aimDir = (HelpUtil.defEnemyPos - stPos).normalized;
        }
        Quaternion stRot = actor.transform.rotation;

        Quaternion aimRot = Quaternion.LookRotation(aimDir);

        float angle = Quaternion.Angle(stRot, aimRot);
        bool isCanMove = true;
        // The turn angle picks the animation: under 70 degrees plays ShotUp in place, 70–139 a
        // side shot, 140 and above ShotDown.
        if(angle < 70f){
            PlayAnimation(MyAnimationName.ShotUp);
            isCanMove = false;
        }else if(angle < 140f){
            if(!HelpUtil.isRight(actor.transform.forward, aimDir)){
                // With shotArray value 2, a left shot gives 2 × 3 + 1 = 7, a right shot 6 and a
                // down shot 8.
                shotNum = shotArray[skinId] * 3 + 1;
                PlayAnimation(MyAnimationName.ShotLeft);
                ShotAnimationPos.Instance.Init(stPos, aimDir, Quaternion.Euler(0f, 90f, 0f) * aimDir);
            }else{
                shotNum = shotArray[skinId] * 3;
                PlayAnimation(MyAnimationName.ShotRight);
                ShotAnimationPos.Instance.Init(stPos, aimDir, Quaternion.Euler(0f, 90f, 0f) * aimDir);
            }
        }else{
            shotNum = shotArray[skinId] * 3 + 2;
            PlayAnimation(MyAnimationName.ShotDown);
            ShotAnimationPos.Instance.Init(stPos, aimDir, Quaternion.Euler(0f, 90f, 0f) * aimDir);
        }
        float time = 0;
        float len = 0.5f;
        float posLen = 2f;
        // The body turns toward the target over the first 0.5 seconds, and the position follows
        // the shot curve for 2 seconds.
        while(time < posLen){
            time += Time.deltaTime;
            if(time < len){
                actor.transform.rotation = Quaternion.Lerp(stRot, aimRot, time / len);
            }
            if(isCanMove){
                actor.transform.position = ShotAnimationPos.Instance.GetShotPos(shotNum, time);
            }
            yield return null;
        }
        // Snaps to the exact final rotation, waits one more second, then returns control to
        // UpdateState through Idle.
        actor.transform.rotation = aimRot;
        yield return new WaitForSeconds(1f);
        actor.MoveType = E_MoveType.Idle;
    }
}
