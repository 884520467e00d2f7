/*
 * A pooled ragdoll shows for 2.5 seconds of real time, then hides, puts its bones back in their
 * first pose with no motion, and goes back to the pool under its Id.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {
    public int Id;

    float time;
    bool isInit;
    Rigidbody[] rigidbodies;
    Vector3[] pos;
    Quaternion[] rot;
    public void Show()
    {
        gameObject.SetActive(true);

        // The skin and the rest poses are taken once, on the first Show, while the bones are still
        // in place.
        if (!isInit)
        {
            isInit = true;
            GameManager.Instance.SetActorSkin(gameObject, true);

            rigidbodies = GetComponentsInChildren<Rigidbody>();
            pos = new Vector3[rigidbodies.Length];
            rot = new Quaternion[rigidbodies.Length];
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                pos[i] = rigidbodies[i].transform.localPosition;
                rot[i] = rigidbodies[i].transform.localRotation;
            }
        }

        // Real time is used, so time scaling does not change how long it shows.
        time = Time.realtimeSinceStartup + 2.5f;
    }
    void Update()
    {
        if (time < Time.realtimeSinceStartup)
        {
            gameObject.SetActive(false);
            // The pose and velocities are reset so the next Show starts from rest.
            for (int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbodies[i].transform.localPosition = pos[i];
                rigidbodies[i].transform.localRotation = rot[i];
                rigidbodies[i].velocity = Vector3.zero;
                rigidbodies[i].angularVelocity = Vector3.zero;
            }
            GameManager.Instance.ragdollManager.Return(Id, gameObject);
        }

    }
}
