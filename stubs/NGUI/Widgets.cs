// Stand-in for NGUI's widgets and containers (the UI toolkit): UIRect, UIWidget, UIBasicSprite,
// UISprite, UITexture, UILabel, UIPanel, UIRoot, UIAnchor, UIAtlas, UIDrawCall, UIProgressBar,
// UIScrollBar, UIScrollView, UIGrid, UIPopupList, UIWrapContent. Nothing is drawn: each widget keeps
// what is set on it and gives it back. UIWidgetContainer is the project's copy in src/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Base of widgets and panels: anything with an alpha.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIDrawCall : MonoBehaviour
{
    public delegate void OnRenderCallback(Material mat);
}

public class UIWidget : UIRect
{
    protected Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth;
    protected Texture mTexture;

    // Called with the material whenever the widget is "drawn" (never here: a widget has no material).
    public UIDrawCall.OnRenderCallback onRender;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public virtual Material material { get { return null; } }

    public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
    public virtual void MakePixelPerfect() { }
    public void SetDirty() { }
}

public class UIBasicSprite : UIWidget
{
    protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public void SetDirty() { }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollBar : UIProgressBar
{
    float mSize = 1f;
    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Vertical }

    // NGUI's default is Horizontal; every scroll view this game builds a wrap content in is a
    // vertical list (their callbacks negate realIndex), and there are no prefabs to say so.
    public Movement movement = Movement.Vertical;

    public void ResetPosition() { }
}

public class UIGrid : UIWidgetContainer
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Lays the children out in a grid, in child order.
    public virtual void Reposition()
    {
        int x = 0, y = 0;
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            Vector3 p = c.localPosition;
            c.localPosition = new Vector3(cellWidth * x, -cellHeight * y, p.z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelected;

    // Setting a new value runs onChange with current set to this list.
    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }

    public void Clear() { items.Clear(); }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    List<Transform> Children()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            list.Add(c);
        }
        return list;
    }

    // Orders the children along the (vertical) scroll direction, lays them out itemSize apart from 0 and
    // initializes each: realIndex is its position / itemSize (0, -1, -2 ...).
    public virtual void SortBasedOnScrollMovement()
    {
        Reset(Children().OrderByDescending(c => c.localPosition.y).ToList());
    }

    Vector2 lastClip;

    // As NGUI does when the parent panel's view moves: a child more than half the list's length from
    // the view's centre moves by the list's length to the other side and is initialized again, if its
    // realIndex stays within minIndex..maxIndex (when they differ).
    void LateUpdate()
    {
        UIPanel panel = transform.parent != null ? transform.parent.GetComponent<UIPanel>() : null;
        if (panel == null || panel.clipOffset == lastClip) return;
        lastClip = panel.clipOffset;
        List<Transform> list = Children();
        float ext = itemSize * list.Count * 0.5f;
        float centre = lastClip.y - transform.localPosition.y;
        for (int i = 0; i < list.Count; i++)
        {
            float pos = list[i].localPosition.y;
            if (Mathf.Abs(pos - centre) <= ext) continue;
            pos -= Mathf.Sign(pos - centre) * ext * 2f;
            int realIndex = Mathf.RoundToInt(pos / itemSize);
            if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) continue;
            list[i].localPosition = new Vector3(0f, pos, 0f);
            if (onInitializeItem != null) onInitializeItem(list[i].gameObject, i, realIndex);
        }
    }

    void Reset(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i];
            t.localPosition = new Vector3(0f, -i * itemSize, 0f);
            if (onInitializeItem != null)
            {
                int realIndex = Mathf.RoundToInt(t.localPosition.y / itemSize);
                onInitializeItem(t.gameObject, i, realIndex);
            }
        }
    }
}
