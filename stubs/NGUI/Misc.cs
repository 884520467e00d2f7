// Stand-in for NGUI's input and helper classes (the UI toolkit): UICamera, UIEventListener,
// UIForwardEvents, UIButtonScale, NGUITools, Localization. Plain holders: nothing here reads the
// mouse; whoever drives input sets UICamera's fields and sends OnPress/OnDrag/OnClick to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static Vector2 lastEventPosition = Vector2.zero;
}

// Per-object event hooks: UIEventListener.Get(go).onPress += ...; the messages OnPress and OnDrag
// delivered to the object call them.
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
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
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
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
}
