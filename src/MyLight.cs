/*
 * Drives a repeating light sweep on a UITexture from its onRender callback. Each pass turns the
 * shader on, advances a value from 0.4 to 1.4 at speed per second, then turns it off and waits
 * stopTime seconds before ReStart begins the next pass.
 */
using UnityEngine;

public class MyLight : MonoBehaviour
{

	private Material mat;
    private float time;
    private bool isStop;
    private bool isRestart;

    private float speed = 1f;
    private float stopTime = 1f;

    void Awake()
    {
        UITexture ut = gameObject.GetComponent<UITexture>();
        ut.onRender += UpdateMaterial;
        this.mat = ut.material;
        ReStart();
    }

    private void UpdateMaterial(Material mat)
    {
        if (!this.isStop)
        {
            if (this.isRestart)
            {
                // Starting at 0.4 and stopping at 1.4 gives a one-second sweep at speed 1.
                this.time = 0.4f;
                this.isRestart = false;
                mat.SetFloat("_TurnOn", 1f);
            }
            this.time += Time.deltaTime * this.speed;
            if (this.time < 1.4f)
            {
                mat.SetFloat("_uvaddspeed", this.time);
            }
            else
            {
                this.isStop = true;
                mat.SetFloat("_TurnOn", 0f);
                this.Invoke("ReStart", this.stopTime);
            }
        }
    }

    private void ReStart()
    {
        this.isRestart = true;
        this.isStop = false;
    }
}
