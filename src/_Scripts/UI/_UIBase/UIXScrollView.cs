/*
 * Switches between two NGUI scroll views built from one prefab. LoopScroll's UIWrapContent
 * recycles a fixed set of copies over a larger index range, while SingleScroll's UIGrid shows each
 * copy directly. Init makes num copies under each container and hands the item callback to the
 * wrap content. UpdateLoop or UpdateSingle then activates one view and fills it. GetRealNum maps
 * wrap-content indices back to data indices through offset, which has to be set before UpdateLoop
 * so the two agree.
 */
using UnityEngine;
namespace _Scripts.UI._UIBase
{
    public class UIXScrollView : MonoBehaviour
    {
        [System.NonSerialized] public UIScrollView LoopScroll;

        [System.NonSerialized] public UIScrollView SingleScroll;

        int offset;

        Transform loopRoot;
        Transform singleRoot;

        UIWrapContent wrapContent;

        [System.NonSerialized] public GameObject[] loopItemArry;

        [System.NonSerialized] public GameObject[] singleItemArry;

        int ITEMNUM;

        bool isVertical;

        Vector3 initPos;

        GameObject _prefab;

        bool isInit = false;

        /// <summary>
        /// Vertical wrap content counts downward from offset, hence the sign. Example: with num 10
        /// and offset 2, vertical bounds are -7..2 and map 2 to 0 and -7 to 9; horizontal bounds
        /// are -2..7 and map -2 to 0.
        /// </summary>
        public int GetRealNum(int x)
        {
            if (isVertical)
            {
                return -x + offset;
            }
            return x + offset;
        }

        public void SetOffset(int x)
        {
            offset = x;
        }

        void InitVar()
        {
            // Expects the first child to hold LoopScroll and SingleScroll, each with a Container
            // child, and a UIWrapContent on LoopScroll's Container. This runs only on the first
            // Init, so initPos is the loop view's position at that time.
            LoopScroll = transform.GetChild(0).Find("LoopScroll").GetComponent<UIScrollView>();
            SingleScroll = transform.GetChild(0).Find("SingleScroll").GetComponent<UIScrollView>();
            initPos = LoopScroll.transform.localPosition;
            loopRoot = LoopScroll.transform.Find("Container");
            singleRoot = SingleScroll.transform.Find("Container");
            wrapContent = loopRoot.gameObject.GetComponent<UIWrapContent>();

            isVertical = LoopScroll.movement == UIScrollView.Movement.Vertical;
        }

        void GenLoop()
        {
            loopItemArry = new GameObject[ITEMNUM];
            for (int i = 0; i < ITEMNUM; ++i)
            {
                loopItemArry[i] = Instantiate(_prefab);
                loopItemArry[i].transform.parent = loopRoot;
                loopItemArry[i].transform.localScale = Vector3.one;
                loopItemArry[i].transform.localPosition = Vector3.zero;
                loopItemArry[i].name = "Item_" + i;
            }
        }

        void GenSingle()
        {
            singleItemArry = new GameObject[ITEMNUM];
            for (int i = 0; i < ITEMNUM; ++i)
            {
                singleItemArry[i] = Instantiate(_prefab);
                singleItemArry[i].transform.parent = singleRoot;
                singleItemArry[i].transform.localScale = Vector3.one;
                singleItemArry[i].transform.localPosition = Vector3.zero;
                singleItemArry[i].name = "Item_" + i;
            }
        }

        public void Init(GameObject prefab, int num, UIWrapContent.OnInitializeItem OnUpdateItem)
        {
            if (!isInit)
            {
                isInit = true;
                InitVar();
            }
            if (loopItemArry != null)
            {
                // A repeated Init replaces the items of the one before.
                for (int i = 0; i < ITEMNUM; ++i)
                {
                    // DestroyImmediate removes the old copies at once, before new ones are made
                    // under the same containers; Destroy would wait until the end of the frame.
                    DestroyImmediate(loopItemArry[i]);
                    DestroyImmediate(singleItemArry[i]);
                }
            }
            ITEMNUM = num;
            _prefab = prefab;
            wrapContent.onInitializeItem = OnUpdateItem;
            GenLoop();
            GenSingle();
        }

        public void UpdateLoop(int num)
        {
            LoopScroll.gameObject.SetActive(true);
            SingleScroll.gameObject.SetActive(false);
            for (int i = 0; i < ITEMNUM; ++i)
            {
                loopItemArry[i].SetActive(true);
            }
            // Returns the loop panel to its starting position while keeping its clip area in
            // place.
            MoveUIPanel(LoopScroll.gameObject, initPos);
            if (isVertical)
            {
                wrapContent.minIndex = -num + 1 + offset;
                wrapContent.maxIndex = offset;
            }
            else
            {
                wrapContent.minIndex = -offset;
                wrapContent.maxIndex = num - 1 - offset;
            }
            wrapContent.SortBasedOnScrollMovement();
        }

        public void UpdateSingle(int num, System.Action<GameObject, int> action)
        {
            LoopScroll.gameObject.SetActive(false);
            SingleScroll.gameObject.SetActive(true);
            for (int i = 0; i < ITEMNUM; ++i)
            {
                if (i < num)
                {
                    // The callback runs before the copy is shown. Only the first ITEMNUM copies
                    // exist, so a larger num shows just that many.
                    action(singleItemArry[i], i);
                    singleItemArry[i].SetActive(true);
                }
                else
                {
                    singleItemArry[i].SetActive(false);
                }
            }
            // Requires a UIGrid on SingleScroll's Container to lay out the shown copies.
            singleRoot.GetComponent<UIGrid>().Reposition();
            SingleScroll.ResetPosition();
        }

        void MoveUIPanel(GameObject obj, Vector3 target)
        {
            var trans = obj.transform;
            var panel = obj.GetComponent<UIPanel>();

            Vector3 delta = trans.localPosition;
            // The assignment moves the panel and yields the new position, so delta is new minus
            // old. Subtracting delta from clipOffset keeps the clipped region fixed on screen
            // while the contents move. Example: moving from (0,-50) to (0,0) gives a delta of
            // (0,50), and clipOffset.y drops by 50.
            delta = (trans.localPosition = target) - delta;

            Vector2 clipOffset = panel.clipOffset;

            clipOffset.x -= delta.x;
            clipOffset.y -= delta.y;

            panel.clipOffset = clipOffset;
        }
    }
}
