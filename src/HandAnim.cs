using UnityEngine;

public class HandAnim : MonoBehaviour {
    public Vector3[] pos;
    // Use this for initialization
    void Start () {
        pos = new Vector3[3];
    }

    // Update is called once per frame
    void Update () {
    }
}
