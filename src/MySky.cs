/*
 * Scrolls a renderer's texture offset along X, Y or both at xSpeed and ySpeed units per second.
 * Elapsed time comes from realtimeSinceStartup, so scrolling ignores Time.timeScale and keeps
 * moving while the game is paused.
 */
using UnityEngine;

public class MySky : MonoBehaviour
{
	public UVDirection uvDirection;

	public float xSpeed;

	public float ySpeed;

	private Material materail;

    private float preRealTime;

    private void Start()
    {
        // Reading Renderer.material gives this renderer its own material copy, so the offset
        // change affects only this object; the offset starts from zero.
        this.materail = base.GetComponent<Renderer>().material;
        this.materail.mainTextureOffset = Vector2.zero;
    }

    private void OnEnable()
    {
        // Resetting the reference time on enable keeps the first frame after re-enabling from
        // jumping by the whole time spent disabled.
        this.preRealTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - this.preRealTime;
        this.preRealTime = Time.realtimeSinceStartup;
        switch (this.uvDirection)
        {
            case UVDirection.X:
                {
                    float num = this.materail.mainTextureOffset.x + this.xSpeed * deltaTime;
                    // Wrapping by one unit keeps the offset near -1..1, and with a repeating
                    // texture this shows no jump: for example 1.02 becomes 0.02. Only one unit is
                    // removed per frame, so a step above one per frame can leave that range.
                    if (num > 1f)
                    {
                        num -= 1f;
                    }
                    else if (num < -1f)
                    {
                        num += 1f;
                    }
                    this.materail.mainTextureOffset = new Vector2(num, this.materail.mainTextureOffset.y);
                    break;
                }
            case UVDirection.Y:
                {
                    float num2 = this.materail.mainTextureOffset.y + this.ySpeed * deltaTime;
                    if (num2 > 1f)
                    {
                        num2 -= 1f;
                    }
                    else if (num2 < -1f)
                    {
                        num2 += 1f;
                    }
                    this.materail.mainTextureOffset = new Vector2(this.materail.mainTextureOffset.x, num2);
                    break;
                }
            case UVDirection.XY:
                {
                    // The same one-unit wrap as the single-axis cases, applied to each axis on its
                    // own.
                    float num3 = this.materail.mainTextureOffset.x + this.xSpeed * deltaTime;
                    if (num3 > 1f)
                    {
                        num3 -= 1f;
                    }
                    else if (num3 < -1f)
                    {
                        num3 += 1f;
                    }
                    float num4 = this.materail.mainTextureOffset.y + this.ySpeed * deltaTime;
                    if (num4 > 1f)
                    {
                        num4 -= 1f;
                    }
                    else if (num4 < -1f)
                    {
                        num4 += 1f;
                    }
                    this.materail.mainTextureOffset = new Vector2(num3, num4);
                    break;
                }
        }
    }
}
