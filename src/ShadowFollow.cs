using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
    [System.NonSerialized]
    public Transform target;
    Vector3 pos;

    void Start()
    {
        pos = this.transform.position - target.position;
    }

	void Update ()
    {
        if(target.gameObject.activeSelf)
        {
            this.transform.position = target.position + pos;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
	}
}
