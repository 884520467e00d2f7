/*
 * Links an actor's stick input and knock-down states to movement, shooting and ragdolls. Init must
 * run to subscribe to the DirectionController and the actor's state event. A Fly or Bump state
 * drops the ball and schedules Reset after the role's hit time; Fly also launches a pooled ragdoll
 * and keeps the actor's collider off until Reset.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
    private Actor actor;
    private Ball ball;
    private GameObject ragdollObj;
    void Awake()
    {
        actor = gameObject.GetComponent<Actor>();
        ball = Ball.Instance;
    }

    public void Init()
    {
        var directionController = GetComponent<DirectionController>();
        directionController.OnDirectionReceived += OnDirectionReceived;
        directionController.OnInputUp += this.OnInputUp;

        actor.OnStateChange += OnStateChanged;
    }

    public void ShotAction()
    {
        if (HelpUtil.IsCanShot(this.actor))
        {
            Ball.Instance.Shot(this.actor);
        }
    }
    void OnDirectionReceived(Vector2 pos)
    {
        if (GameManager.Instance.State == GameManager.E_State.GAME)
        {
            actor.SetMaxSpeed(pos);
        }
    }

    private void OnInputUp(Vector2 pos)
    {
        actor.SetMinSpeed(pos);

        // When Platform.GetVersion32() returns 1, releasing the stick also shoots for the local
        // player holding the ball, except during a dunk and the first tutorial step.
        if (Platform.GetVersion32() == 1)
        {

            if (actor.actorType == E_ActorType.MyPlayer)
            {
                if (!Ball.Instance.isDunk && Ball.Instance.Catcher == this.actor)
                {
                    if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial && GameManager.Instance.modeManager.tutorNum == 0)
                    {
                    }
                    else
                    {
                        if (HelpUtil.IsCanShot(this.actor))
                        {
                            Ball.Instance.Shot(this.actor);
                        }
                    }
                }
            }
        }
    }

    void OnStateChanged(E_MoveType type)
    {
        // Only a change to a different move type acts, so a repeated Fly or Bump does not drop the
        // ball or schedule Reset again.
        if (type != actor.MoveType)
        {
            switch (type)
            {
                case E_MoveType.Fly:
                    {
                        ball.DropBall(actor);
                        SetRagdoll(actor);
                        actor.ResetPos(true);
                        // A Reset still pending from a bump would end the fly early.
                        CancelInvoke();
                        // Invoke finds Reset by name, so renaming it stops recovery.
                        Invoke("Reset", actor.roleAttri.m_HitFlyTime);
                    }
                    break;
                case E_MoveType.Bump:
                    {

                        ball.DropBall(actor);
                        Invoke("Reset", actor.roleAttri.m_HitTime);
                    }
                    break;
            }
        }
    }

    public void SetRagdoll(Actor actor)
    {
        this.actor.transform.GetComponent<Collider>().enabled = false;
        ragdollObj = GameManager.Instance.ragdollManager.Get(actor.animatorController.GetSkinId());

        // The ragdoll starts 10 units above the actor with its facing, then its first child
        // Rigidbody gets an impulse of 2000 along up plus the normalized bump direction.
        ragdollObj.transform.position = this.transform.position + Vector3.up * 10;
        ragdollObj.transform.rotation = this.transform.rotation;

        Rigidbody rb = ragdollObj.GetComponentInChildren<Rigidbody>();

        rb.MovePosition(ragdollObj.transform.position);
        rb.AddForce(2000 * (Vector3.up + actor.bumpController.bumpDir.normalized), ForceMode.Impulse);
    }

    public void Reset()
    {
        actor.bumpController.canMove = true;
        actor.MoveType = E_MoveType.Runing;
        this.actor.transform.GetComponent<Collider>().enabled = true;
    }

    public void ResetInit()
    {
        // Unlike Reset, it cancels any pending Reset and restarts in Sprinting.
        this.CancelInvoke();
        actor.bumpController.canMove = true;
        actor.MoveType = E_MoveType.Sprinting;
        this.actor.transform.GetComponent<Collider>().enabled = true;
    }
}
