/*
 * Turns mouse or touch drags into a normalized ground-plane direction for the DirectionController
 * base. GetDirection records where the press starts and raises OnInputDown and OnInputUp. While
 * the button is held, it raises OnDirectionReceived only once the drag leaves a dead zone, after
 * turning the drag by the camera's rotation.
 */
#region

using UnityEngine;

#endregion

public class PlayerDirection : DirectionController
{
    /// <summary>
    /// Squared so the check compares against sqrMagnitude with no square root; e.g. on a
    /// 1000-pixel-wide screen it is 30 squared = 900.
    /// </summary>
    private float m_SqrDeadZone;

    //最小移动距离, 以屏幕宽度为基准
    private const float dead = 0.03f;
    private Camera m_Camera;

    private Vector2 startPos;
    private bool isDown;

    private void Awake()
    {
        m_Camera = Camera.main;
        m_SqrDeadZone = DefineSqrDeadZone();
    }

    private float DefineSqrDeadZone()
    {
        return Mathf.Pow(dead * Screen.width, 2);
    }

    protected override void GetDirection()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isDown = true;
            startPos = Input.mousePosition;

            if (OnInputDown != null)
                OnInputDown((Vector2)Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDown = false;

            startPos = Input.mousePosition;

            if (OnInputUp != null)
                OnInputUp((Vector2)Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            // Restarts the drag origin if the hold was seen with no recorded press.
            if (!isDown)
            {
                isDown = true;
                startPos = Input.mousePosition;
            }

            Vector2 offset = ((Vector2)Input.mousePosition) - startPos;

            if (offset.sqrMagnitude > m_SqrDeadZone)
            {
                offset = offset.normalized;

                // The screen x/y drag becomes world x/z, turned by the camera, so "up" on screen
                // follows the camera's facing.
                var worldDir = m_Camera.transform.rotation * new Vector3(offset.x, 0, offset.y);
                var direction = new Vector2(worldDir.x, worldDir.z);

                OnDirectionReceived(direction);
            }
        }
    }
}
