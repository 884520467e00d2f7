/*
 * Lays out game objects as a scrollable grid of columns and rows and keeps one selected cell. Each
 * column gets a scale object spaced along x under a shared pivot, and an inner pivot holding its
 * items spaced along y; horizontal scrolling moves the shared pivot, vertical scrolling moves a
 * column pivot. Input arrives as a press, drags, then a release: the press records the touch,
 * drags past a threshold fix the axis, and the release snaps to the nearest column or row with
 * spring motion. SetSelection, RepositionAll and the per-frame scroll bar refresh all read
 * selectedCol and each column's selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    [AddComponentMenu("Scripts/UI/UIXTable")]
    public class UIXTable : MonoBehaviour
    {
        /// <summary>
        /// Chooses how SetCollidersActive toggles an item's colliders: directly on the cached
        /// colliders, or by broadcasting a message to the item.
        /// </summary>
        public enum ColliderManagementType
        {
            Standard,
            SendMessages
        }

        public delegate void OnSelectionChange();

        /// <summary>
        /// Axis locked in by OnDrag once movement passes touchThreshold; OnPress sets it back to
        /// None.
        /// </summary>
        private enum ScrollMode
        {
            None,
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Constructing a column creates two new scene objects at once; AddColumn then parents
        /// scale under the shared pivot and pivot under scale. selection is the row index within
        /// this column and starts at 0.
        /// </summary>
        public class TableColumn
        {
            public GameObject pivot = new GameObject();
            public GameObject scale = new GameObject();
            public List<TableRow> rows;
            public int selection;
        }

        /// <summary>
        /// One item in a column; entryColliders stays null unless AddItem found
        /// activeColliderColumns non-empty.
        /// </summary>
        public class TableRow
        {
            public Transform entryTransform;
            public object entryId;
            public bool collidersActive;
            public Collider[] entryColliders;
        }

        /// <summary>
        /// Only whether this array is non-empty is read, in AddItem, to decide whether item
        /// colliders are cached.
        /// </summary>
        public int[] activeColliderColumns;

        public int[] activeColliderRows;
        public Transform center;
        public ColliderManagementType colliderManagementType;
        private Vector2 firstTouch;
        private Vector2 lastTouch;
        public ControlStateController leftScrollArrow;
        /// <summary>
        /// The shared "Columns" object created in Start; moving its local x scrolls every column at
        /// once.
        /// </summary>
        private Transform pivot;

        /// <summary>
        /// Rest local x of the shared pivot, recorded when Start creates it; column c is centered
        /// when the pivot sits at pivotX - spacingX * c.
        /// </summary>
        private float pivotX;
        private float realTimeDelta;
        public ControlStateController rightScrollArrow;
        public bool RowSelection;
        public bool scaleSelectedItem;
        public UIScrollBar scrollBarX;
        public UIScrollBar scrollBarY;
        private ScrollMode scrollMode = ScrollMode.None;
        private int selectedCol;
        public int spacingX;
        public int spacingY;
        /// <summary>
        /// Latest drag delta per axis, read on release as momentum to project where the table would
        /// come to rest.
        /// </summary>
        private float speedX;
        private float speedY;
        /// <summary>
        /// Only its non-emptiness is read, in UpdateItemState.
        /// </summary>
        public int[] visibleColumns;
        public int[] visibleRows;
        /// <summary>
        /// Shared by every table; compared with the distance from the press point in world units
        /// from the UI camera.
        /// </summary>
        public static float touchThreshold = 0.2f;

        /// <summary>
        /// Both -1 means no limit; SetSelection keeps the column at or above ColumnMin and, when
        /// ColumnMax exceeds ColumnMin, at or below columns.Count - ColumnMax.
        /// </summary>
        public int ColumnMax = -1;
        public int ColumnMin = -1;


        private List<TableColumn> columns = new List<TableColumn>();


        /// <summary>
        /// Row limits work like the column limits: -1 means unset, and RowMax caps the selection at
        /// rows.Count - RowMax.
        /// </summary>
        public int RowMax = -1;

        public int RowMin = -1;

        // Turn scrolling on or off along x axis
        public bool scrollX = true;

        // Turn scrolling on or off along y axis
        public bool scrollY = true;

        /// <summary>
        /// Turns the release speed into a distance; a larger value lets a fast flick snap further
        /// past the item nearest the center.
        /// </summary>
        public float speedCoeff = 25;

        /// <summary>
        /// Private backing delegate so the table itself can invoke the handlers; null while none
        /// are attached.
        /// </summary>
        private OnSelectionChange selectionChangeHandlers;

        /// <summary>
        /// Exposes add and remove only; handlers fire from SetSelection, RemoveItem and a release
        /// that changes the selection.
        /// </summary>
        public event OnSelectionChange SelectionChangeEvent
        {
            add { selectionChangeHandlers += value; }
            remove { selectionChangeHandlers -= value; }
        }

        /// <summary>
        /// Appends an empty column placed spacingX * index along the shared pivot and returns its
        /// index; the third call with spacingX 200 puts column 2 at x 400. Start is run here if the
        /// pivot does not exist yet, so columns can be added before Unity starts the component; the
        /// later Start call then only dismisses the arrows again.
        /// </summary>
        public int AddColumn()
        {
            if (pivot == null)
                Start();

            var newColumn = new TableColumn();
            columns.Add(newColumn);

            newColumn.rows = new List<TableRow>();

            newColumn.scale.name = "Column " + (columns.Count - 1) + " Scale";
            newColumn.scale.transform.parent = pivot;
            newColumn.scale.transform.localPosition = new Vector3(spacingX * (columns.Count - 1), 0, 0);
            newColumn.scale.transform.localScale = new Vector3(1, 1, 1);
            newColumn.scale.transform.localEulerAngles = new Vector3(0, 0, 0);
            // With scaleSelectedItem, the column's scale object gets a proximity scaler measured
            // along x against center, between 0.8 and 1.1.
            if (scaleSelectedItem)
            {
                var proximityScale = newColumn.scale.AddComponent<UIProximityScale>();
                proximityScale.minScale = new Vector3(0.8f, 0.8f, 0.8f);
                proximityScale.maxScale = new Vector3(1.1f, 1.1f, 1.1f);
                proximityScale.minScaleDistance = 0.2f;
                proximityScale.proximityAxis = UIProximityScale.ProximityAxis.X;
                proximityScale.proximityObject = center;
            }

            newColumn.pivot.name = "Column " + (columns.Count - 1);
            // The inner pivot sits at the scale's origin; vertical scrolling moves only this
            // child, so the horizontal spacing set on scale is untouched.
            newColumn.pivot.transform.parent = newColumn.scale.transform;
            newColumn.pivot.transform.localPosition = new Vector3(0, 0, 0);
            newColumn.pivot.transform.localScale = new Vector3(1, 1, 1);
            newColumn.pivot.transform.localEulerAngles = new Vector3(0, 0, 0);

            return columns.Count - 1;
        }

        /// <summary>
        /// Appends itemInstance as the next row of column, reparenting it under that column's pivot
        /// at y = spacingY * rowIndex, and returns the row index; an out-of-range column logs an
        /// error and returns -1 without touching the item. Positions come from the current row
        /// count, so this layout holds for appended rows.
        /// </summary>
        public int AddItem(GameObject itemInstance, int column, object itemId)
        {
            if (column < 0 || column >= columns.Count)
            {
                Debug.LogError(gameObject.name + " UIXTable.AddItem wrong column");
                return -1;
            }

            var currentColumn = columns[column];

            var newRow = new TableRow();
            currentColumn.rows.Add(newRow);
            newRow.entryTransform = itemInstance.transform;
            newRow.entryId = itemId;
            newRow.collidersActive = true;
            // Colliders are cached once at add time, so colliders added to the item later are not
            // in entryColliders.
            if (activeColliderColumns != null && activeColliderColumns.Length > 0)
                newRow.entryColliders = itemInstance.GetComponentsInChildren<Collider>();

            itemInstance.transform.parent = currentColumn.pivot.transform;
            itemInstance.transform.localPosition = new Vector3(0, spacingY * (currentColumn.rows.Count - 1), 0);
            itemInstance.transform.localScale = new Vector3(1, 1, 1);
            itemInstance.transform.localEulerAngles = new Vector3(0, 0, 0);

            // Items get their own proximity scaler along y, between 0.5 and 1, in addition to any
            // column scaler.
            if (scaleSelectedItem)
            {
                var proximityScale = itemInstance.AddComponent<UIProximityScale>();
                proximityScale.minScale = new Vector3(0.5f, 0.5f, 0.5f);
                proximityScale.maxScale = new Vector3(1, 1, 1);
                proximityScale.minScaleDistance = 0.2f;
                proximityScale.proximityAxis = UIProximityScale.ProximityAxis.Y;
                proximityScale.proximityObject = center;
            }

            return currentColumn.rows.Count - 1;
        }

        /// <summary>
        /// Destroys every column's objects and items, empties the list and returns the pivot to
        /// center. The TableColumn overload of RemoveColumn leaves the list untouched, which keeps
        /// this loop valid; no selection event is raised.
        /// </summary>
        public void Clear()
        {
            foreach (var column in columns)
                RemoveColumn(column);

            columns.Clear();
            selectedCol = 0;
            if (pivot != null && center != null)
                pivot.position = center.position;
        }


        /// <summary>
        /// Linear search in column-then-row order; the first row whose id Equals itemId wins, so a
        /// duplicate id later in the table is never found. col and row are written only on success.
        /// </summary>
        public bool Find(object itemId, ref int col, ref int row)
        {
            for (var c = 0; c < columns.Count; ++c)
            {
                var column = columns[c];
                for (var r = 0; r < column.rows.Count; ++r)
                {
                    if (column.rows[r].entryId.Equals(itemId))
                    {
                        col = c;
                        row = r;
                        return true;
                    }
                }
            }

            return false;
        }

        public int GetColumnsCount()
        {
            return columns.Count;
        }

        public object GetItemId(int column, int row)
        {
            // Returns null for any out-of-range index instead of throwing.
            if (column >= 0 && column < columns.Count && row >= 0 && row < columns[column].rows.Count)
                return columns[column].rows[row].entryId;
            return null;
        }

        public GameObject GetItemInstance(object itemId)
        {
            var col = 0;
            var row = 0;
            if (Find(itemId, ref col, ref row))
                return columns[col].rows[row].entryTransform.gameObject;
            return null;
        }

        /// <summary>
        /// Returns null when col is past the last column or row past that column's last row.
        /// </summary>
        public GameObject GetItemInstance(int col, int row)
        {
            if (col >= GetColumnsCount() || row >= GetRowCount(col)) return null;

            return columns[col].rows[row].entryTransform.gameObject;
        }

        public int GetRowCount(int column)
        {
            if (column >= 0 && column < columns.Count)
                return columns[column].rows.Count;
            return 0;
        }

        public int GetSelectedColumn()
        {
            return selectedCol;
        }

        public object GetSelectedItemId()
        {
            if (selectedCol >= 0 && selectedCol < columns.Count)
                if (columns[selectedCol].selection >= 0 && columns[selectedCol].selection < columns[selectedCol].rows.Count)
                    return columns[selectedCol].rows[columns[selectedCol].selection].entryId;
            return null;
        }

        /// <summary>
        /// column is always written; selection keeps the caller's value when selectedCol is out of
        /// range, as on an empty table.
        /// </summary>
        public void GetSelection(ref int column, ref int selection)
        {
            column = selectedCol;
            if (selectedCol < 0 || selectedCol >= columns.Count) return;

            selection = columns[selectedCol].selection;
        }

        /// <summary>
        /// Refreshes scroll bars and arrows after each frame's drags and spring motion have moved
        /// the pivots.
        /// </summary>
        private void LateUpdate()
        {
            UpdateScrollBars();
        }


        // reposition the current column (horizontal scrolling)
        public void OnDrag(Vector2 delta)
        {
            // Does nothing on an empty table. Early drags only measure how far the pointer has
            // moved from the press point; once x or y passes touchThreshold, x checked first, that
            // axis stays locked until release and later drags move pivots by the raw delta.
            var cnt = columns.Count;
            if (cnt == 0)
                return;

            // The pointer is converted to world space so it is compared with firstTouch and
            // touchThreshold in the same units.
            var mousePos = (Vector2) UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
            var mouseDelta = mousePos - lastTouch;
            lastTouch = mousePos;

            speedX = Mathf.Lerp(speedX, mouseDelta.x / Time.fixedDeltaTime, 0.5f);
            speedY = Mathf.Lerp(speedY, mouseDelta.y / Time.fixedDeltaTime, 0.5f);
            // The stored speed ends as this call's raw drag delta, which OnPress reads as momentum
            // on release.
            speedX = delta.x;
            speedY = delta.y;

            switch (scrollMode)
            {
                // No movement is applied in this case, so the drag that crosses the threshold does
                // not move any pivot.
                case ScrollMode.None:
                    var deltaX = Mathf.Abs(lastTouch.x - firstTouch.x);
                    var deltaY = Mathf.Abs(lastTouch.y - firstTouch.y);
                    if (deltaX > touchThreshold)
                    {
                        scrollMode = ScrollMode.Horizontal;
                    }
                    else if (deltaY > touchThreshold)
                    {
                        scrollMode = ScrollMode.Vertical;
                    }

                    break;
                case ScrollMode.Horizontal:
                    // Moves the shared pivot and disables any SpringPosition left from the last
                    // release so it stops driving the pivot while dragging.
                    if (scrollX)
                    {
                        var pos = pivot.localPosition;
                        pos.x += delta.x;
                        pivot.localPosition = pos;
                        var piv = pivot.gameObject;
                        var spring = piv.GetComponent<SpringPosition>();
                        if (spring != null)
                            spring.enabled = false;
                    }

                    break;
                case ScrollMode.Vertical:
                    if (scrollY)
                    {
                        // Without RowSelection only the selected column scrolls; with it every
                        // column's pivot moves by the same delta so rows stay aligned across
                        // columns.
                        if (!RowSelection)
                        {
                            var col = columns[selectedCol].pivot.transform;
                            var pos = col.localPosition;
                            pos.y += delta.y;
                            col.localPosition = pos;
                            var spring = columns[selectedCol].pivot.GetComponent<SpringPosition>();
                            if (spring != null)
                                spring.enabled = false;
                        }
                        else
                        {
                            foreach (var column in columns)
                            {
                                var col = column.pivot.transform;
                                var pos = col.localPosition;
                                pos.y += delta.y;
                                col.localPosition = pos;
                                var spring = column.pivot.GetComponent<SpringPosition>();
                                if (spring != null) spring.enabled = false;
                            }
                        }
                    }

                    break;
            }
        }


        /// <summary>
        /// A press clears speed and records the touch point; a release snaps to the nearest column
        /// or row along the locked axis, starts springs toward it and raises the selection event if
        /// the selection moved.
        /// </summary>
        public void OnPress(bool pressed)
        {
            if (pressed)
            {
                speedX = speedY = 0;
                // firstTouch and lastTouch both start at the press point, so the first OnDrag
                // measures distance from here.
                firstTouch = lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
            }
            else
            {
                var selectionChanged = false;
                if (scrollMode == ScrollMode.Horizontal && scrollX)
                {
                    var columnsCount = columns.Count;
                    if (columnsCount == 0) return;

                    var id = 0;
                    var minDistance = float.MaxValue;

                    var i = 0;
                    foreach (var column in columns)
                    {
                        var columnX = column.scale.transform.localPosition.x;
                        var pos = pivot.localPosition;
                        // Distance of this column from the centered position, shifted by speedX *
                        // speedCoeff as momentum. With spacingX 100, pivotX 0, pivot x -130 and
                        // speedCoeff 25: at speed 0 column 1 scores 30 and column 2 scores 70, so
                        // column 1 wins; at speed -2 the shift is -50, column 1 scores 80 and
                        // column 2 scores 20, so column 2 wins.
                        var distance = Mathf.Abs(columnX + pos.x - pivotX + speedX * speedCoeff);
                        if (distance < minDistance)
                        {
                            id = i;
                            minDistance = distance;
                        }

                        ++i;
                    }

                    var prevColumn = selectedCol;
                    // The current column's row index is passed on and clamped by SetSelection to
                    // the new column's rows; SetSelection also re-lays out and raises the event
                    // itself.
                    SetSelection(id, columns[selectedCol].selection);
                    if (selectedCol != prevColumn)
                        selectionChanged = true;

                    var pivotVector = pivot.localPosition;
                    var columnPos = columns[selectedCol].scale.transform.localPosition;
                    // Targets pivotX minus the chosen column's current scale x, which puts that
                    // column at the pivot's rest position.
                    pivotVector.x = pivotX - columnPos.x;
                    SpringPosition.Begin(pivot.gameObject, pivotVector, 13f).ignoreTimeScale = true;
                }
                else if (scrollMode == ScrollMode.Vertical && scrollY)
                {
                    // Nothing to snap to without columns or without rows in the selected column.
                    if (columns.Count == 0 || columns[selectedCol].rows.Count == 0) return;
                    var column = columns[selectedCol];

                    var id = 0;
                    var minDistance = float.MaxValue;


                    for (var r = 0; r < column.rows.Count; ++r)
                    {
                        var rowY = column.rows[r].entryTransform.localPosition.y;
                        var pos = column.pivot.transform.localPosition;
                        // Same nearest test along y: a row is centered when the column pivot sits
                        // at minus its y. With spacingY 50 and pivot y -60 at speed 0, rows 0, 1
                        // and 2 score 60, 10 and 40, so row 1 is chosen and the pivot springs to y
                        // -50.
                        var distance = Mathf.Abs(rowY + pos.y + speedY * speedCoeff);
                        if (distance < minDistance)
                        {
                            id = r;
                            minDistance = distance;
                        }
                    }


                    var prevRow = column.selection;
                    SetSelection(selectedCol, id);
                    if (column.selection != prevRow)
                        selectionChanged = true;

                    var pivotPos = column.pivot.transform.localPosition;
                    var rowPos = column.rows[column.selection].entryTransform.localPosition;
                    pivotPos.y = -rowPos.y;
                    // With RowSelection every column springs to the same y, keeping the selected
                    // row aligned across the table; the target comes from the selected column
                    // only.
                    if (RowSelection)
                    {
                        foreach (var c in columns)
                        {
                            SpringPosition.Begin(c.pivot, pivotPos, 13f).ignoreTimeScale = true;
                        }
                    }
                    else
                    {
                        SpringPosition.Begin(column.pivot, pivotPos, 13f).ignoreTimeScale = true;
                    }
                }

                // Item state is refreshed and the handlers raised again only when this release
                // actually moved the selection.
                if (selectionChanged)
                {
                    UpdateItemState();
                    if (selectionChangeHandlers != null)
                        selectionChangeHandlers();
                }
            }

            // Resetting here makes the next gesture decide its axis again from its own press
            // point.
            scrollMode = ScrollMode.None;
        }


        /// <summary>
        /// Destroys the column's items and objects, removes it from the list, then re-lays out the
        /// rest. selectedCol keeps its index, so removing an earlier column leaves the next one
        /// selected; if it falls past the end, SetSelection is asked for the last column with row
        /// 0, which yields 0 once the table is empty.
        /// </summary>
        public void RemoveColumn(int col)
        {
            // Remove all the columns' items
            RemoveColumn(columns[col]);


            // Erase the entry
            columns.RemoveAt(col);

            // Make sure a valid column is selected
            if (selectedCol >= columns.Count)
                SetSelection(columns.Count - 1, 0);

            RepositionAll();
        }

        /// <summary>
        /// Destroys each live item and the column's two objects; null rows or missing transforms
        /// are skipped. The caller removes the column from the list, which lets Clear call this
        /// while iterating.
        /// </summary>
        protected void RemoveColumn(TableColumn col)
        {
            // Remove all the columns' items
            foreach (var row in col.rows)
                if (row != null) // Ignore non-existent rows
                    if (row.entryTransform != null)
                        Destroy(row.entryTransform.gameObject);
            col.rows.Clear();
            Destroy(col.pivot);
            Destroy(col.scale);
        }

        /// <summary>
        /// Drops the column like RemoveColumn but without destroying items first and without
        /// re-laying out the remaining columns. Items still parented under the column's pivot go
        /// with it when Unity destroys the pivot, so callers reparent any they want to keep
        /// beforehand.
        /// </summary>
        public void RemoveColumnKeepItems(int col)
        {
            // Remove the column
            RemoveColumnKeepItems(columns[col]);

            // Erase the entry
            columns.RemoveAt(col);

            // Make sure a valid column is selected
            if (selectedCol >= columns.Count)
                SetSelection(columns.Count - 1, 0);
        }

        protected void RemoveColumnKeepItems(TableColumn col)
        {
            col.rows.Clear();
            Destroy(col.pivot);
            Destroy(col.scale);
        }

        /// <summary>
        /// Does nothing when no row has the id.
        /// </summary>
        public void RemoveItem(object itemId)
        {
            var col = 0;
            var row = 0;
            if (Find(itemId, ref col, ref row))
                RemoveItem(col, row);
        }

        /// <summary>
        /// Destroys the item and shifts the column's selection so it keeps pointing at the same
        /// item, or at the new last row. With 5 rows and selection 3, removing row 1 makes it 2;
        /// with selection 4, removing row 4 leaves 4, which is clamped to 3. An empty column keeps
        /// selection 0. Layout and the selection event run even when row is out of range.
        /// </summary>
        public void RemoveItem(int col, int row)
        {
            if (col >= columns.Count) return;

            var currentColumn = columns[col];

            if (currentColumn.rows.Count > row)
            {
                Destroy(currentColumn.rows[row].entryTransform.gameObject);
                // erase the list entry
                currentColumn.rows.RemoveAt(row);
                if (currentColumn.selection > row)
                    currentColumn.selection--;
                if (currentColumn.selection >= currentColumn.rows.Count)
                {
                    currentColumn.selection = currentColumn.rows.Count - 1;
                    if (currentColumn.selection < 0)
                        currentColumn.selection = 0;
                }
            }

            RepositionAll();
            if (selectionChangeHandlers != null)
                selectionChangeHandlers();
        }

        /// <summary>
        /// Removes the selected column's selected row; the table needs at least one column for the
        /// lookup.
        /// </summary>
        public void RemoveSelectedItem()
        {
            RemoveItem(selectedCol, columns[selectedCol].selection);
        }

        /// <summary>
        /// Swaps the stored id in place; the item, layout and selection are untouched and no event
        /// is raised.
        /// </summary>
        public void ReplaceItemId(object itemId, object replacementId)
        {
            int col = 0, row = 0;
            if (Find(itemId, ref col, ref row))
            {
                columns[col].rows[row].entryId = replacementId;
            }
        }

        /// <summary>
        /// Re-lays out from the current selection: every column's scale goes to x = spacingX * c,
        /// the shared pivot to pivotX - spacingX * selectedCol, and only the selected column's rows
        /// and pivot are repositioned. With spacingX 200, pivotX 0 and selectedCol 2, the pivot
        /// goes to -400 and column 2's scale to 400, centering it. With animate true, objects
        /// spring there, active ones only except for the column pivot; otherwise they are placed at
        /// once.
        /// </summary>
        protected void RepositionAll(bool animate = true)
        {
            var columnCount = columns.Count;
            if (columnCount == 0)
                return;

            UpdateItemState();


            // Reposition the view
            for (var c = 0; c < columnCount; ++c)
                if (columns[c].scale.activeSelf & animate)
                    SpringPosition.Begin(columns[c].scale, new Vector3(spacingX * c, 0, 0), 13f).ignoreTimeScale = true;
                else
                    columns[c].scale.transform.localPosition = new Vector3(spacingX * c, 0, 0);

            // Move the horizontal pivot to the relevant position
            var pivotPos = pivot.localPosition;
            pivotPos.x = pivotX - spacingX * selectedCol;
            if (pivot.gameObject.activeSelf & animate)
                SpringPosition.Begin(pivot.gameObject, pivotPos, 13f);
            else
                pivot.transform.localPosition = pivotPos;

            var column = columns[selectedCol];

            // Reposition the rows
            var rowCount = column.rows.Count;
            for (var r = 0; r < rowCount; ++r)
            {
                var entryTrans = column.rows[r].entryTransform;
                if (entryTrans.gameObject.activeSelf & animate)
                    SpringPosition.Begin(entryTrans.gameObject, new Vector3(0, spacingY * r, 0), 13f).ignoreTimeScale =
                        true;
                else
                    entryTrans.localPosition = new Vector3(0, spacingY * r, 0);
            }

            // Move the vertical pivot to the relevant position
            pivotPos = column.pivot.transform.localPosition;
            // A column is centered on row r when its pivot y is -spacingY * r, the inverse of that
            // row's own offset.
            pivotPos.y = -spacingY * column.selection;
            if (animate)
                SpringPosition.Begin(column.pivot, pivotPos, 13f);
            else
                column.pivot.transform.localPosition = pivotPos;
        }


        /// <summary>
        /// Toggles a row's colliders only when the requested state differs from the recorded one.
        /// Standard mode switches the cached colliders and does nothing when none were cached; the
        /// other mode sends EnableColliders to the item and its children, with no error if nothing
        /// receives it.
        /// </summary>
        private void SetCollidersActive(TableRow row, bool collidersActive)
        {
            if (row.collidersActive == collidersActive)
                return;

            row.collidersActive = collidersActive;

            if (colliderManagementType == ColliderManagementType.Standard)
            {
                var entryColliders = row.entryColliders;
                if (entryColliders == null || entryColliders.Length == 0)
                    return;
                foreach (var collider_ in entryColliders)
                {
                    if (collider_ != null)
                        collider_.enabled = collidersActive;
                }
            }
            else
            {
                row.entryTransform.BroadcastMessage("EnableColliders", collidersActive,
                    SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Clamps the requested cell, stores it, re-lays out and always raises the selection event,
        /// even if nothing changed. With 10 columns and ColumnMax 3, column 9 becomes 7. An
        /// out-of-range column falls back to 0 rather than the nearest end, and the row is clamped
        /// into the column, giving 0 for an empty column.
        /// </summary>
        public void SetSelection(int column, int selection, bool animate = true)
        {
            if (ColumnMin > -1 && column < ColumnMin) column = ColumnMin;
            if (ColumnMax > ColumnMin && column > columns.Count - ColumnMax)
                column = Mathf.Max(0, columns.Count - ColumnMax);

            selectedCol = column < columns.Count && column >= 0 ? column : 0;
            if (selectedCol < columns.Count)
            {
                var col = columns[selectedCol];
                if (RowMin != -1 && selection < RowMin) selection = RowMin;
                if (RowMax > RowMin && selection > col.rows.Count - RowMax)
                    selection = Mathf.Max(0, col.rows.Count - RowMax);

                // The Min and Max limits apply first and the result is then forced into
                // 0..Count-1, so the limits never leave an invalid index.
                if (selection >= col.rows.Count) selection = col.rows.Count - 1;
                if (selection < 0) selection = 0;

                col.selection = selection;
            }

            RepositionAll(animate);
            if (selectionChangeHandlers != null)
                selectionChangeHandlers();
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to its contents are seen here; only
        /// its emptiness is read by UpdateItemState.
        /// </summary>
        public void SetVisibleColumns(ref int[] columns)
        {
            visibleColumns = columns;
        }

        /// <summary>
        /// Defaults center to this object and creates the shared pivot once at center's position,
        /// recording pivotX as the horizontal rest position; the pivot check makes a second call
        /// harmless after AddColumn ran it. Both scroll arrows start hidden until UpdateScrollBars
        /// brings them in.
        /// </summary>
        private void Start()
        {
            if (center == null)
                center = transform;
            if (pivot == null)
            {
                // Create the pivot if not already done
                var piv = new GameObject("Columns");
                pivot = piv.transform;
                pivot.parent = transform;
                pivot.position = center.position;
                pivot.localScale = new Vector3(1, 1, 1);
                pivot.localEulerAngles = new Vector3(0, 0, 0);
                pivotX = pivot.localPosition.x;
            }

            if (leftScrollArrow != null) leftScrollArrow.DismissImmediate();
            if (rightScrollArrow != null) rightScrollArrow.DismissImmediate();
        }


        /// <summary>
        /// Activates every column pivot when visibleColumns is non-empty; otherwise it changes
        /// nothing.
        /// </summary>
        public void UpdateItemState()
        {
            if (visibleColumns != null && visibleColumns.Length > 0)
                foreach (var column in columns)
                    column.pivot.SetActive(true);
        }

        protected void UpdateScrollBars()
        {
            // Update the horizontal scroller
            if (scrollBarX != null)
            {
                var numColumns = columns.Count;
                // With both column limits set, the bar spans only selectable positions: 10 columns
                // with ColumnMin 1 and ColumnMax 3 give 10 - 3 - 1 + 1 = 7, columns 1 to 7.
                if (ColumnMin > -1 && ColumnMax > ColumnMin)
                    numColumns = Mathf.Max(0, numColumns - ColumnMax - ColumnMin + 1);
                // The bar shows only when scrolling is on and there is more than one position, and
                // its active state is set only when it differs.
                var isActive = scrollX && columns.Count > 1 && numColumns > 1;
                if (scrollBarX.gameObject.activeSelf != isActive) scrollBarX.gameObject.SetActive(isActive);
                if (isActive == true)
                {
                    scrollBarX.barSize = 1f / numColumns;
                    var delta = Mathf.Abs(pivot.localPosition.x) - Mathf.Abs(pivotX);
                    if (ColumnMin > -1) delta -= spacingX * ColumnMin;
                    // Value is the pivot's distance from rest past ColumnMin over the full travel:
                    // with spacingX 100, pivotX 0 and the limits above, selecting column 4 puts
                    // the pivot at -400, so (400 - 100) / (100 * 6) = 0.5.
                    scrollBarX.value = delta / (spacingX * (numColumns - 1));
                }
            }

            // Update the vertical scroller
            if (scrollBarY != null && columns.Count > 0)
            {
                // The vertical bar follows only the selected column's rows and pivot.
                var numRows = columns[selectedCol].rows.Count;
                if (RowMin > -1 && RowMax > RowMin)
                    numRows = Mathf.Max(0, numRows - RowMax - RowMin + 1);
                var isActive = scrollY && columns[selectedCol].rows.Count > 1 && numRows > 1;
                if (scrollBarY.gameObject.activeSelf != isActive) scrollBarY.gameObject.SetActive(isActive);
                if (isActive == true)
                {
                    scrollBarY.barSize = 1f / numRows;
                    var delta = columns[selectedCol].pivot.transform.localPosition.y;
                    if (RowMin > -1) delta -= -spacingY * RowMin;
                    // With spacingY -50, no row limits and 5 rows, selecting row 2 puts the pivot
                    // at y 100, giving 100 / (50 * 4) = 0.5.
                    scrollBarY.value = delta / (-spacingY * (numRows - 1));
                }
            }

            // The left arrow is brought in while selectedCol is above the lowest selectable
            // column, 0 or ColumnMin, and dismissed otherwise; calls are made only when its state
            // must change.
            if (leftScrollArrow != null)
            {
                var column = 0;
                if (ColumnMin >= 0) column = ColumnMin;

                if (selectedCol > column)
                {
                    if (leftScrollArrow.Dismissed() == true)
                        leftScrollArrow.BringIn();
                }
                else
                {
                    if (leftScrollArrow.Dismissed() == false)
                        leftScrollArrow.Dismiss();
                }
            }

            if (rightScrollArrow == null) return;

            // The right arrow uses the same upper bound as SetSelection: with 10 columns and
            // ColumnMax 3 it hides once column 7 is selected, and without ColumnMax at the last
            // column.
            var max = columns.Count - 1;
            if (ColumnMax >= 0) max = columns.Count - ColumnMax;

            if (selectedCol < max)
            {
                if (rightScrollArrow.Dismissed() == true)
                    rightScrollArrow.BringIn();
            }
            else
            {
                if (rightScrollArrow.Dismissed() == false)
                    rightScrollArrow.Dismiss();
            }
        }
    }
}
