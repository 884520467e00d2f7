/*
 * Keeps this object at a fixed offset from target, and hides itself once the target is inactive.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
    [System.NonSerialized]
    public Transform target;
    Vector3 offset;

    void Start()
    {
        // target must be assigned before Start, because the offset is taken only once.
        offset = this.transform.position - target.position;
    }

	void Update ()
    {
        if(target.gameObject.activeSelf)
        {
            this.transform.position = target.position + offset;
        }
        else
        {
            // Once this object is hidden, its Update stops, so it does not come back by itself.
            this.gameObject.SetActive(false);
        }
	}
}
