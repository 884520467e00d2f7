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

	private Material material;

    private float preRealTime;

    private void Start()
    {
        // Reading Renderer.material gives this renderer its own material copy, so the offset
        // change affects only this object; the offset starts from zero.
        this.material = base.GetComponent<Renderer>().material;
        this.material.mainTextureOffset = Vector2.zero;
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
                    float offsetX = this.material.mainTextureOffset.x + this.xSpeed * deltaTime;
                    // Wrapping by one unit keeps the offset near -1..1, and with a repeating
                    // texture this shows no jump: for example 1.02 becomes 0.02. Only one unit is
                    // removed per frame, so a step above one per frame can leave that range.
                    if (offsetX > 1f)
                    {
                        offsetX -= 1f;
                    }
                    else if (offsetX < -1f)
                    {
                        offsetX += 1f;
                    }
                    this.material.mainTextureOffset = new Vector2(offsetX, this.material.mainTextureOffset.y);
                    break;
                }
            case UVDirection.Y:
                {
                    float offsetY = this.material.mainTextureOffset.y + this.ySpeed * deltaTime;
                    if (offsetY > 1f)
                    {
                        offsetY -= 1f;
                    }
                    else if (offsetY < -1f)
                    {
                        offsetY += 1f;
                    }
                    this.material.mainTextureOffset = new Vector2(this.material.mainTextureOffset.x, offsetY);
                    break;
                }
            case UVDirection.XY:
                {
                    // The same one-unit wrap as the single-axis cases, applied to each axis on its
                    // own.
                    float offsetX = this.material.mainTextureOffset.x + this.xSpeed * deltaTime;
                    if (offsetX > 1f)
                    {
                        offsetX -= 1f;
                    }
                    else if (offsetX < -1f)
                    {
                        offsetX += 1f;
                    }
                    float offsetY = this.material.mainTextureOffset.y + this.ySpeed * deltaTime;
                    if (offsetY > 1f)
                    {
                        offsetY -= 1f;
                    }
                    else if (offsetY < -1f)
                    {
                        offsetY += 1f;
                    }
                    this.material.mainTextureOffset = new Vector2(offsetX, offsetY);
                    break;
                }
        }
    }
}
