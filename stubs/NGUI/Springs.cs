// Stand-in for NGUI's springs (the UI toolkit): SpringPosition and SpringPanel ease an object
// toward a target on the frame loop and stop there.
// SpringPosition.Begin springs transform.localPosition (NGUI's default); BeginLocalPosition, this
// game's own addition, does the same.
using System;
using UnityEngine;

static class Spring
{
    // Share of the remaining distance covered in deltaTime: per millisecond the spring closes
    // strength/1000 of the gap (deltaTime is capped at 1 s).
    public static float Lerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = (int)Math.Round(deltaTime * 1000f);
        double step = Math.Min(1.0, 0.001 * strength);
        return (float)(1.0 - Math.Pow(1.0 - step, ms));
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool ignoreTimeScale;

    float mThreshold;

    Vector3 Pos
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        Vector3 pos = Pos;
        if (mThreshold == 0f) mThreshold = (target - pos).sqrMagnitude * 0.001f;
        pos = Vector3.Lerp(pos, target, Spring.Lerp(strength, delta));
        if (mThreshold >= (target - pos).sqrMagnitude)
        {
            Pos = target;
            enabled = false;
        }
        else Pos = pos;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.mThreshold = 0f;
        sp.enabled = true;
        return sp;
    }

    public static SpringPosition BeginLocalPosition(GameObject go, Vector3 pos, float strength)
    {
        return Begin(go, pos, strength);
    }
}

// Moves a scroll view's panel to a local position, shifting the panel's clipOffset the other way
// (so the content scrolls and the clip window stays put).
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    protected void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Spring.Lerp(strength, delta));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 offset = after - before;
            Vector2 co = panel.clipOffset;
            co.x -= offset.x;
            co.y -= offset.y;
            panel.clipOffset = co;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
