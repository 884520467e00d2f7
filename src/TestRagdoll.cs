/*
 * Keyboard test harness for a ragdoll. Start turns gravity off on every child body so that the
 * animator drives the pose. Holding J disables the animator and enables gravity so the body falls.
 * K restores the animator and plays Idle, and F pushes body upward with an impulse on every frame
 * the key is held.
 */
using _Scripts.UI._UIBase;
using UnityEngine;

public class TestRagdoll : MonoBehaviour
{
    public Rigidbody body;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        HelpUtil.SetGravityRecursively(transform, false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.J))
        {
            Debug.Log("xd");
            animator.enabled = false;
            HelpUtil.SetGravityRecursively(transform, true);

        }
        if (Input.GetKey(KeyCode.K))
        {
            HelpUtil.SetGravityRecursively(transform, false);
            animator.enabled = true;
            animator.Play("Idle");
        }
        if (Input.GetKey(KeyCode.F))
        {
            Debug.Log("xx");
            body.AddForce(1000*Vector3.up, ForceMode.Impulse);

        }
    }
}
