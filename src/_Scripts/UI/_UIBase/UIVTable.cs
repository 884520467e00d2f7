/*
 * Vertical list component that parents its items under a created "Items" pivot and stacks them
 * downward from the top marker by their heights. Scrolling moves only the pivot: a drag offsets it
 * directly, and release springs it to a clamped position with a little momentum. Each LateUpdate
 * pins sticky items to the top or bottom marker. Insertions and removals re-lay every item and
 * raise SelectionChangeEvent. Awake calls Init, which needs top to be assigned; bottom is needed
 * for clamping, sticking and scrolling to the bottom.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    [AddComponentMenu("Scripts/UI/UIVTable")]
    public class UIVTable : MonoBehaviour
    {
        public delegate void OnSelectionChange();

        private enum ScrollMode
        {
            None,
            Vertical
        }

        /// <summary>
        /// One entry per item, kept in display order in items; height alone decides layout, and
        /// entryId is the key Find matches.
        /// </summary>
        public class TableItem
        {
            public Transform entryTransform;
            public object entryId;
            public bool collidersActive;
            public float height;
            public bool stickToTop;
            public bool stickToBottom;
        }

        public Transform top;

        [NonSerialized] public Transform center;

        public Transform bottom;

        /// <summary>
        /// Pivot's local y right after Init, when it sits on the top marker; scroll y is measured
        /// from it.
        /// </summary>
        private float topPosition;

        public UIScrollBar scrollBar;

        /// <summary>
        /// Parent of every item object; moving it scrolls the whole list.
        /// </summary>
        private Transform pivot;

        public float defaultItemHeight = 100f;

        private List<TableItem> items = new List<TableItem>();

        private float speedX;

        private float speedY;

        private float realTimeDelta;

        /// <summary>
        /// None until the first drag event of a press, Vertical afterwards; OnPress resets it.
        /// </summary>
        private ScrollMode scrollMode;

        /// <summary>
        /// Scales the last drag delta into the extra distance added on release.
        /// </summary>
        public float speedCoeff = 0.1f;

        private Vector2 lastTouch;

        private OnSelectionChange selectionChanged;
        /// <summary>
        /// Both accessors swap in the combined or reduced delegate with an Interlocked
        /// compare-and-exchange loop. The loop retries when another change landed between the read
        /// and the write, and the Synchronized attribute also locks each accessor.
        /// </summary>
        public event OnSelectionChange SelectionChangeEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnSelectionChange oriHandler = this.selectionChanged;
                OnSelectionChange nowHandler;
                do
                {
                    nowHandler = oriHandler;
                    OnSelectionChange renewHandler = (OnSelectionChange)Delegate.Combine(nowHandler, value);
                    oriHandler = System.Threading.Interlocked.CompareExchange<OnSelectionChange>(ref this.selectionChanged, renewHandler, nowHandler);
                }
                while (oriHandler != nowHandler);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnSelectionChange oriHandler = this.selectionChanged;
                OnSelectionChange nowHandler;
                do
                {
                    nowHandler = oriHandler;
                    OnSelectionChange renewHandler = (OnSelectionChange)Delegate.Remove(nowHandler, value);
                    oriHandler = System.Threading.Interlocked.CompareExchange<OnSelectionChange>(ref this.selectionChanged, renewHandler, nowHandler);
                }
                while (oriHandler != nowHandler);
            }
        }

        public int AddItem(GameObject itemInstance, object itemId)
        {
            // Takes height and stickiness from a UIVTableItem on the instance, or
            // defaultItemHeight and no stickiness.
            return InsertItem(itemInstance, items.Count, itemId);
        }

        public int AddItem(GameObject itemInstance, object itemId, int itemHeight, bool stickToTop, bool stickToBottom)
        {
            // Uses the given height and flags directly, ignoring any UIVTableItem.
            return DoInsertItem(itemInstance, items.Count, itemId, itemHeight, stickToTop, stickToBottom);
        }

        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// y is a pivot local y in the table's space. The bottom rule runs first and the top rule
        /// second, so the top wins when content is shorter than the viewport. Example: top at 0,
        /// bottom at -500, 300 of content and y 100: 100-300 &gt; -500 gives y = -200, then -200
        /// &lt; 0 gives y = 0.
        /// </summary>
        private void ClampScrollY(ref float y)
        {
            Vector3 topWorld = top.position;
            Vector3 bottomWorld = bottom.position;
            Vector3 topLocal = base.transform.InverseTransformPoint(topWorld);
            Vector3 bottomLocal = base.transform.InverseTransformPoint(bottomWorld);
            float overallHeight = GetOverallHeight();
            if (y - overallHeight > bottomLocal.y)
            {
                y = bottomLocal.y + overallHeight;
            }
            if (y < topLocal.y)
            {
                y = topLocal.y;
            }
        }

        public void Clear()
        {
            foreach (TableItem current in items)
            {
                if (current != null && current.entryTransform != null)
                {
                    // Destroys item objects but keeps the pivot; no SelectionChangeEvent is
                    // raised.
                    UnityEngine.Object.Destroy(current.entryTransform.gameObject);
                }
            }
            items.Clear();
        }

        private int DoInsertItem(GameObject itemInstance, int index, object itemId, float itemHeight, bool stickToTop, bool stickToBottom)
        {
            // Negative indices insert at the front and indices past the end append, so the
            // returned index is where the item actually went.
            if (index < 0)
            {
                index = 0;
            }
            TableItem item = new TableItem
            {
                entryTransform = itemInstance.transform,
                entryId = itemId,
                collidersActive = true,
                height = itemHeight,
                stickToTop = stickToTop,
                stickToBottom = stickToBottom
            };
            if (index >= items.Count)
            {
                index = items.Count;
                items.Add(item);
            }
            else
            {
                items.Insert(index, item);
            }
            // The new item is placed at its final slot at once, and RepositionAll then springs the
            // shifted active items. Example: with heights 100 and 60, an 80-high item inserted at
            // 1 gets its centre at local y -(100+40) = -140.
            itemInstance.transform.parent = pivot;
            itemInstance.transform.localPosition = new Vector3(0f, -GetItemY(index), 0f);
            itemInstance.transform.localScale = Vector3.one;
            itemInstance.transform.localRotation = Quaternion.identity;
            RepositionAll();
            if (selectionChanged != null)
            {
                selectionChanged();
            }
            return index;
        }

        /// <summary>
        /// If the item lies partly above the top marker, the list scrolls so its top meets that
        /// marker. Otherwise, if it lies below the bottom marker, its bottom meets that marker.
        /// Unknown ids change nothing.
        /// </summary>
        public void EnsureItemInBounds(object itemId)
        {
            int index = 0;
            if (Find(itemId, ref index))
            {
                float scrollY = GetScrollY();
                // Markers are read in pivot space, where item tops sit at -itemTopY. Init gives
                // the pivot unit scale and no rotation, so a shift in these coordinates equals the
                // same shift of scroll y.
                Vector3 topLocal = pivot.InverseTransformPoint(top.position);
                Vector3 bottomLocal = pivot.InverseTransformPoint(bottom.position);
                float topY = topLocal.y;
                float bottomY = bottomLocal.y;
                float itemTopY = GetItemTopY(index);
                float itemBottomY = GetItemBottomY(index);
                if (itemTopY < 0f - topY)
                {
                    // Example: scrolled to 300, the top marker is at -300 in pivot space; an item
                    // starting at 200 gives 300 - 300 + 200 = 200, so its top meets the marker.
                    SetScrollY(scrollY + topY + itemTopY);
                    return;
                }
                if (itemBottomY > 0f - bottomY)
                {
                    SetScrollY(scrollY + itemBottomY + bottomY);
                    return;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first entry whose entryId Equals itemId. Null ids are
        /// skipped, and index is left unchanged on a miss.
        /// </summary>
        public bool Find(object itemId, ref int index)
        {
            for (int i = 0; i < items.Count; i++)
            {
                TableItem tableItem = items[i];
                if (tableItem.entryId != null && tableItem.entryId.Equals(itemId))
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetItemTopY plus the item's own height; these sums are linear in index, and the index
        /// must be valid or the list throws.
        /// </summary>
        private float GetItemBottomY(int index)
        {
            float offsetY = 0f;
            for (int i = 0; i < index; i++)
            {
                offsetY += items[i].height;
            }
            return offsetY + items[index].height;
        }

        public GameObject GetItemId(int index)
        {
            // Returns the item's GameObject, as GetItemInstance does, or null outside the range.
            if (index >= 0 && index < items.Count)
            {
                return items[index].entryTransform.gameObject;
            }
            return null;
        }

        public GameObject GetItemInstance(int index)
        {
            if (index >= 0 && index < items.Count)
            {
                return items[index].entryTransform.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Marks the item as sticking to both markers; out-of-range indices are ignored.
        /// </summary>
        public void SetTopBottom(int index)
        {
            if (index >= 0 && index < items.Count)
            {
                items[index].stickToTop = true;
                items[index].stickToBottom = true;
            }
        }

        public GameObject GetItemInstance(object itemId)
        {
            int index = 0;
            if (Find(itemId, ref index))
            {
                return items[index].entryTransform.gameObject;
            }
            return null;
        }

        public int GetItemsCount()
        {
            return items.Count;
        }

        private float GetItemTopY(int index)
        {
            float offsetY = 0f;
            for (int i = 0; i < index; i++)
            {
                offsetY += items[i].height;
            }
            return offsetY;
        }

        /// <summary>
        /// Centre offset below the top of the list. Example: heights 100, 60 and 80 give 100 + 60 +
        /// 40 = 200 for index 2.
        /// </summary>
        private float GetItemY(int index)
        {
            float offsetY = 0f;
            for (int i = 0; i < index; i++)
            {
                offsetY += items[i].height;
            }
            return offsetY + items[index].height / 2f;
        }

        private float GetOverallHeight()
        {
            float totalHeight = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                totalHeight += items[i].height;
            }
            return totalHeight;
        }

        public float GetScrollY()
        {
            // Zero at the top, growing as the pivot moves up and the list scrolls toward its end.
            return pivot.localPosition.y - topPosition;
        }

        /// <summary>
        /// A repeated call creates no second pivot, but it moves the pivot back onto the top
        /// marker, which resets scrolling and topPosition.
        /// </summary>
        public void Init()
        {
            if (center == null)
            {
                center = base.transform;
            }
            if (pivot == null)
            {
                GameObject pivotObject = new GameObject("Items");
                pivot = pivotObject.transform;
                pivot.parent = base.transform;
            }
            if (pivot != null)
            {
                pivot.position = top.position;
                pivot.localScale = Vector3.one;
                pivot.localRotation = Quaternion.identity;
                topPosition = pivot.localPosition.y;
            }
        }

        public int InsertItem(GameObject itemInstance, int index, object itemId)
        {
            UIVTableItem itemSettings = itemInstance.GetComponent<UIVTableItem>();
            if (itemSettings != null)
            {
                return DoInsertItem(itemInstance, index, itemId, itemSettings.Height, itemSettings.StickToTop, itemSettings.StickToBottom);
            }
            return DoInsertItem(itemInstance, index, itemId, defaultItemHeight, false, false);
        }

        /// <summary>
        /// Runs after every Update of the frame, so sticky positions are set last.
        /// </summary>
        private void LateUpdate()
        {
            RepositionStickyItems();
            UpdateScrollBars();
        }

        /// <summary>
        /// The first drag event of a press only switches to Vertical. Each later event adds delta.y
        /// to the pivot and turns off any SpringPosition, so a running spring does not pull the
        /// list back.
        /// </summary>
        public void OnDrag(Vector2 delta)
        {
            Vector2 touch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
            Vector2 touchDelta = touch - lastTouch;
            lastTouch = touch;
            speedX = Mathf.Lerp(speedX, touchDelta.x / Time.fixedDeltaTime, 1f);
            speedY = Mathf.Lerp(speedY, touchDelta.y / Time.fixedDeltaTime, 1f);
            // These assignments replace the lerped values, so speedX and speedY end as the raw
            // drag delta.
            speedX = delta.x;
            speedY = delta.y;
            switch (scrollMode)
            {
                case ScrollMode.None:
                    {
                        scrollMode = ScrollMode.Vertical;
                        break;
                    }
                case ScrollMode.Vertical:
                    {
                        Vector3 localPosition = pivot.localPosition;
                        localPosition.y += speedY;
                        pivot.localPosition = localPosition;
                        SpringPosition spring = pivot.GetComponent<SpringPosition>();
                        if (spring != null)
                        {
                            spring.enabled = false;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// A press clears speedY and records the touch. A release after a drag adds speedY *
        /// speedCoeff as momentum, then clamps and springs the pivot there with strength 13,
        /// ignoring time scale. Example: a last delta of 40 with speedCoeff 0.1 adds 4.
        /// </summary>
        public void OnPress(bool pressed)
        {
            if (pressed)
            {
                speedY = 0f;
                lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
            }
            else
            {
                if (scrollMode == ScrollMode.Vertical)
                {
                    Vector3 localPosition = pivot.transform.localPosition;
                    float y = pivot.transform.localPosition.y + speedY * speedCoeff;
                    ClampScrollY(ref y);
                    localPosition.y = y;
                    SpringPosition.Begin(pivot.gameObject, localPosition, 13f).ignoreTimeScale = true;
                }
            }
            // Reset on both press and release, so every new drag starts with one arming event.
            scrollMode = ScrollMode.None;
        }

        /// <summary>
        /// Springs the list back into range from where it is, without momentum.
        /// </summary>
        public void ClampTable()
        {
            Vector3 localPosition = pivot.transform.localPosition;
            float y = pivot.transform.localPosition.y;
            ClampScrollY(ref y);
            localPosition.y = y;
            SpringPosition.Begin(pivot.gameObject, localPosition, 13f).ignoreTimeScale = true;
        }

        public void PrintItems()
        {
            for (int i = 0; i < items.Count; i++)
            {
                Debug.Log(items[i].entryId);
            }
        }

        /// <summary>
        /// Out-of-range indices do nothing; otherwise the object is destroyed and the items after
        /// it spring up.
        /// </summary>
        public void RemoveItem(int index)
        {
            if (index >= 0 && index < items.Count)
            {
                UnityEngine.Object.Destroy(items[index].entryTransform.gameObject);
                items.RemoveAt(index);
                RepositionAll();
                if (selectionChanged != null)
                {
                    selectionChanged();
                }
            }
        }

        public void RemoveItem(object itemId)
        {
            int index = 0;
            if (Find(itemId, ref index))
            {
                RemoveItem(index);
            }
        }

        /// <summary>
        /// Detaches the object to the scene root and returns it to the caller instead of destroying
        /// it; returns null when the id is missing.
        /// </summary>
        public GameObject RemoveItemKeepInstance(object itemId)
        {
            int index = 0;
            if (!Find(itemId, ref index))
            {
                return null;
            }
            GameObject instance = items[index].entryTransform.gameObject;
            instance.transform.parent = null;
            items.RemoveAt(index);
            RepositionAll();
            if (selectionChanged != null)
            {
                selectionChanged();
            }
            return instance;
        }

        /// <summary>
        /// Renames only the first match; the item does not move.
        /// </summary>
        public void ReplaceItemId(object oldItemId, object newItemId)
        {
            int index = 0;
            if (Find(oldItemId, ref index))
            {
                items[index].entryId = newItemId;
            }
        }

        /// <summary>
        /// Inactive objects are set straight to their slot, because a spring on an inactive object
        /// would not run.
        /// </summary>
        public void RepositionAll()
        {
            if (items.Count == 0)
            {
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                Transform entryTransform = items[i].entryTransform;
                if (entryTransform.gameObject.activeSelf)
                {
                    SpringPosition.Begin(entryTransform.gameObject, new Vector3(0f, -GetItemY(i), 0f), 13f).ignoreTimeScale = true;
                }
                else
                {
                    entryTransform.localPosition = new Vector3(0f, -GetItemY(i), 0f);
                }
            }
        }

        /// <summary>
        /// Walks the stickToTop items in order. Each one whose top has passed above the top marker
        /// becomes the candidate to pin, and the last such one wins. The first one still below the
        /// marker stops the walk as nextItem.
        /// </summary>
        private void StickToTop()
        {
            Vector3 topLocal = base.transform.InverseTransformPoint(top.position);
            TableItem stuckItem = null;
            int nextIndex = -1;
            TableItem nextItem = null;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].stickToTop)
                {
                    if (!(pivot.localPosition.y - GetItemY(i) + items[i].height / 2f > topLocal.y))
                    {
                        nextIndex = i;
                        nextItem = items[i];
                        break;
                    }
                    stuckItem = items[i];
                }
            }
            if (stuckItem != null)
            {
                // Pinned so its top meets the marker, with its centre at topLocal.y - height/2 in
                // table space. Below, this is converted to pivot space by subtracting the pivot's
                // y.
                float stuckY = topLocal.y - stuckItem.height / 2f;
                if (nextItem != null)
                {
                    float itemY = GetItemY(nextIndex);
                    Vector3 localPosition = pivot.localPosition;
                    float nextTop = itemY - localPosition.y - nextItem.height / 2f;
                    // topLocal.y + nextTop is the gap from the marker down to nextItem's top. When
                    // the gap is smaller than the pinned height, the pinned item rides just above
                    // nextItem. Example: marker 0, pinned height 50, next top at -30: 30 < 50, so
                    // the centre goes to -30 + 25 = -5.
                    if (topLocal.y + nextTop < stuckItem.height)
                    {
                        stuckY = 0f - nextTop + stuckItem.height / 2f;
                    }
                }
                Vector3 stuckPosition = stuckItem.entryTransform.localPosition;
                stuckPosition.y = stuckY - pivot.localPosition.y;
                stuckItem.entryTransform.localPosition = stuckPosition;
                // Set whenever an item is pinned; RepositionStickyItems clears it at the start of
                // each pass.
                GameManager.Instance.isTop = true;
            }
            if (nextItem != null)
            {
                // Puts nextItem back at its regular slot in case an earlier frame had pinned it.
                nextItem.entryTransform.localPosition = new Vector3(0f, -GetItemY(nextIndex), 0f);
            }
        }

        /// <summary>
        /// Picks the last stickToBottom item whose bottom is below the bottom marker and pins its
        /// bottom to that marker.
        /// </summary>
        private void StickToBottom()
        {
            Vector3 bottomLocal = base.transform.InverseTransformPoint(bottom.position);
            TableItem stuckItem = null;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].stickToBottom && pivot.localPosition.y - GetItemY(i) - items[i].height / 2f < bottomLocal.y)
                {
                    stuckItem = items[i];
                }
            }
            if (stuckItem != null)
            {
                float stuckY = bottomLocal.y + stuckItem.height / 2f;
                Vector3 localPosition = stuckItem.entryTransform.localPosition;
                localPosition.y = stuckY - pivot.localPosition.y;
                stuckItem.entryTransform.localPosition = localPosition;
                GameManager.Instance.isTop = true;
            }
        }

        protected void RepositionStickyItems()
        {
            if (items.Count != 0)
            {
                // isTop is cleared first, so after the pass it is true only when this frame pinned
                // an item; with no items the flag keeps its old value.
                GameManager.Instance.isTop = false;
                StickToTop();
                StickToBottom();
            }
        }

        /// <summary>
        /// Scroll value at which the list's end meets the bottom marker. Example: 1000 of content,
        /// top 0 and bottom -600 give 1000 - 600 = 400.
        /// </summary>
        public void ScrollToBottom()
        {
            Vector3 topLocal = base.transform.InverseTransformPoint(top.position);
            Vector3 bottomLocal = base.transform.InverseTransformPoint(bottom.position);
            float topY = topLocal.y;
            float bottomY = bottomLocal.y;
            float overallHeight = GetOverallHeight();
            SetScrollY(overallHeight + bottomY - topY);
        }

        public void ScrollToTop()
        {
            // The float literal matters: an int 0 would select the index overload.
            SetScrollY(0f);
        }

        /// <summary>
        /// Scrolls by the item's centre offset, which brings that centre to the top marker.
        /// </summary>
        public void SetScrollY(int index)
        {
            SetScrollY(GetItemY(index));
        }

        /// <summary>
        /// y is a scroll value as returned by GetScrollY. It is applied at once without clamping,
        /// after stopping any spring that would otherwise keep moving the pivot.
        /// </summary>
        public void SetScrollY(float y)
        {
            if (pivot == null)
            {
                Init();
            }
            SpringPosition spring = pivot.GetComponent<SpringPosition>();
            if (spring != null)
            {
                spring.enabled = false;
            }
            Vector3 localPosition = pivot.localPosition;
            localPosition.y = y + topPosition;
            pivot.localPosition = localPosition;
            // At the very top every item is also re-laid to its slot.
            if (y == 0f)
            {
                RepositionAll();
            }
        }

        /// <summary>
        /// Exchanges ids only when both are present; the objects stay where they are.
        /// </summary>
        public void SwapItemId(object oldItemId, object newItemId)
        {
            int index = 0;
            if (Find(oldItemId, ref index))
            {
                int newIndex = 0;
                if (Find(newItemId, ref newIndex))
                {
                    items[newIndex].entryId = oldItemId;
                    items[index].entryId = newItemId;
                }
            }
        }

        protected void UpdateScrollBars()
        {
        }
    }
}
