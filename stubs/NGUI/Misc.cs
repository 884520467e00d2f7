// Stand-in for NGUI's input and helper classes (the UI toolkit): UICamera, UIEventListener,
// UIForwardEvents, UIButtonScale, NGUITools, Localization. Plain holders: nothing here reads the
// mouse; whoever drives input sets UICamera's fields and sends OnPress/OnDrag/OnClick to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static Vector2 lastEventPosition = Vector2.zero;
}

// Per-object event hooks: UIEventListener.Get(go).onPress += ...; the messages OnClick, OnPress,
// OnDrag and OnHover delivered to the object call them.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onHover;
    public bool onPress;
    public bool onClick;
    public bool onDrag;
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

public static class NGUITools
{
    // Sets the layer of every child (recursively), not of t itself.
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    // This game's addition: like SetChildLayer, but only the children that have a MeshRenderer
    // change layer (all levels are visited).
    public static void SetChildLayerOnlyMeshRender(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (child.GetComponent<MeshRenderer>() != null) child.gameObject.layer = layer;
            SetChildLayerOnlyMeshRender(child, layer);
        }
    }
}

public static class Localization
{
    static string mLanguage = "English";
    static string[] mLanguages = { "English" };

    public static string[] knownLanguages { get { return mLanguages; } }

    public static string language
    {
        get { return mLanguage; }
        set { if (!string.IsNullOrEmpty(value)) mLanguage = value; }
    }

    public static string Get(string key) { return key; }
}
