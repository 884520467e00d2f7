/*
 * Builds and runs the scrolling level road. Four 3D background strips each carry twelve mark
 * points, forming a 48-slot ring. Every mark point has a NewRoadObj node and a NewRoadItem label
 * that follows it on screen. Init loads the saved level and scores, numbers every slot through
 * ItemChange and places the pivot at the current level. Dragging any label moves the pivot along
 * z, and a release springs it back inside the ClampScrollZ range. LateUpdate keeps moving strips
 * that pass either end and renumbers them. After a win, ShowLevelUp animates the previous and
 * current nodes while recycling is paused.
 */
using UnityEngine;
using System.Collections;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System.Collections.Generic;

public class NewRoadBgItem : MonoBehaviour
{
    /// <summary>
    /// Screen-space parent of the labels; FirstInit moves it so label positions are measured from
    /// the screen's bottom-left corner.
    /// </summary>
    public Transform infoRoot;


    [System.NonSerialized]
    private Transform pivot;
    private float speedX = 0.0f;
    private float speedZ = 0.0f;
    private Vector2 lastTouch;
    private float fz;

    [System.NonSerialized]
    private GameObject[] bgArry;
    [System.NonSerialized]
    private RoadMarkPoint[] markPointArry;

    /// <summary>
    /// Both arrays hold 48 entries indexed strip * 12 + slot, so roadItem[k] always labels
    /// roadObj[k].
    /// </summary>
    [System.NonSerialized]
    public NewRoadItem[] roadItem;
    [System.NonSerialized]
    public NewRoadObj[] roadObj;

    [System.NonSerialized]
    public GameObject fxObj;

    /// <summary>
    /// Four strips of twelve levels give a 48-level ring; nowItemNum groups levels into parts of
    /// six for the scroll limit.
    /// </summary>
    private int bgNum = 4;
    private int itemNum = 12;
    private int nowItemNum = 6;
    /// <summary>
    /// Per strip, how many 48-level laps it has been advanced; strip i slot n shows level i*12 + n
    /// + lap*48 + 1, and a negative lap leaves the strip unpainted.
    /// </summary>
    private int[] stripLaps;
    /// <summary>
    /// Lap containing the saved level; it sets the upper scroll bound.
    /// </summary>
    private int nowRecyNum;
    private int aimRecyNum;

    private int level;
    private int nowPart;

    /// <summary>
    /// nowHeight is the pivot height that brings the current level into view; isInitHeight makes only
    /// the first matching slot set it.
    /// </summary>
    private bool isInitHeight;
    private float nowHeight;

    private bool isInit = false;
    private List<int> scoreList;

    /// <summary>
    /// A drag moves the pivot by delta.y * 0.035 per event; a release adds a fling of the last
    /// delta.y * 0.06.
    /// </summary>
    private float speedCoeffDrag = 0.035f;
    private float speedCoeffPress = 0.06f;

    private float[] initHeight;

    /// <summary>
    /// Z length of one strip; strips start at 0, 57, 114 and 171 and jump by 4 * 57 = 228 when
    /// recycled.
    /// </summary>
    private float itemH = 57;


    private bool isInChange = false;
    /// <summary>
    /// Strip and slot of the level just completed, recorded by ItemChange so ShowLevelUp can turn
    /// its line from yellow to blue.
    /// </summary>
    private int flagX;
    private int flagY;

    private float nowItemH;
    private float bgHeight;

    /// <summary>
    /// Column of the twelve slots whose tween is replayed next.
    /// </summary>
    private int tweenNum = 0;
    private float tweenTime;
    void FirstInit()
    {

        // 12 is a multiple of 6, so nowItemH = 6 * 57 / 12 = 28.5, the z length of one six-level
        // part; otherwise it stays 0 and only a log is written.
        if (itemNum % nowItemNum == 0)
        {
            nowItemH = nowItemNum * itemH / itemNum;
        }
        else
        {
            Debug.Log("This is bug! " + itemNum + " " + nowItemNum);
        }

        fxObj = BgManager.Instance.fxObj;

        initHeight = new float[bgNum];
        for (int i = 0; i < bgNum; i++)
        {
            initHeight[i] = i * itemH;
        }

        pivot = BgManager.Instance.bgRoot.transform;

        stripLaps = new int[bgNum];

        bgArry = new GameObject[bgNum];
        markPointArry = new RoadMarkPoint[bgNum];

        for (int i = 0; i < bgNum; i++)
        {
            bgArry[i] = BgManager.Instance.roadBg[i];
            markPointArry[i] = bgArry[i].GetComponent<RoadMarkPoint>();
        }



        GameObject itemPrefab = Resources.Load("UI/Item/NewRoadItem") as GameObject;
        GameObject roadObjPrefab = Resources.Load("Misc/roadObj") as GameObject;
        roadItem = new NewRoadItem[bgNum * itemNum];
        roadObj = new NewRoadObj[bgNum * itemNum];

        // Fits a 720x1280 layout to the screen aspect: 1080x2340 is taller than 16:9, so width
        // stays 720 and height becomes 1280 * 1.21875 = 1560; wider screens keep 1280 and stretch
        // the width.
        float widthRatio = Screen.width / (0.5625f * Screen.height);
        float heightRatio = 1f / (Screen.width / (0.5625f * Screen.height));
        float uiHeight;
        float uiWidth;
        if (Screen.height * 1f / Screen.width > 1.7777778f)
        {
            uiHeight = heightRatio * 1280f;
            uiWidth = 720f;
        }
        else
        {
            uiHeight = 1280f;
            uiWidth = 720f * widthRatio;
        }
        infoRoot.transform.localPosition = new Vector3(-uiWidth / 2f, -uiHeight / 2f, 0f);

        for (int i = 0; i < bgNum; i++)
        {
            for (int n = 0; n < itemNum; n++)
            {
                GameObject obj = GameObject.Instantiate(roadObjPrefab);
                obj.transform.parent = markPointArry[i].markPoint[n].transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                roadObj[i * itemNum + n] = obj.GetComponent<NewRoadObj>();

                GameObject nowObj = GameObject.Instantiate(itemPrefab);
                nowObj.transform.parent = infoRoot;
                nowObj.transform.localScale = Vector3.one;
                roadItem[i * itemNum + n] = nowObj.GetComponent<NewRoadItem>();

                // Binds each label to its mark point and to the 3D node beneath it, which the
                // label's button scale animates.
                roadItem[i * itemNum + n].SetMarkPoint(markPointArry[i].markPoint[n].transform, uiHeight, uiWidth, obj);

                // Presses and drags on any label are forwarded, so the road scrolls from whichever
                // label is touched.
                UIEventListener.Get(nowObj).onDrag += onDragItem;
                UIEventListener.Get(nowObj).onPress += onPressItem;
            }
        }



    }

    void onDragItem(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    void onPressItem(GameObject go, bool pressed)
    {
        OnPress(pressed);
    }




    /// <summary>
    /// Creates the objects only on the first call; later calls reset the strips and repaint
    /// everything from saved data.
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            FirstInit();
        }
        for (int i = 0; i < bgNum; i++)
        {
            bgArry[i].transform.localPosition = new Vector3(0, 0, initHeight[i]);
        }
        // Scores are stored in pairs, so level L's two scores sit at (L-1)*2 and (L-1)*2+1.
        scoreList = new List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
        level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

        // For level 50, 50 % 48 = 2 gives part 2 / 6 = 0, and lap 50 / 48 = 1, so every strip
        // starts on levels 49 to 96.
        nowPart = level % (bgNum * itemNum) / nowItemNum;
        nowRecyNum = level / (bgNum * itemNum);
        stripLaps[0] = nowRecyNum;
        stripLaps[1] = nowRecyNum;
        stripLaps[2] = nowRecyNum;
        stripLaps[3] = nowRecyNum;

        // Cleared so ItemChange records the height of the slot showing the current level.
        isInitHeight = false;


        for (int i = 0; i < bgNum; i++)
        {
            ItemChange(i);
        }

        // At a multiple of 48 the laps already start one ring later (level 48 gives levels 49 to
        // 96), so no slot matched and a fixed height is used.
        if (level % (itemNum * bgNum) == 0)
        {
            isInitHeight = true;
            nowHeight = -10;
        }

        // Levels 1 to 3 keep the road at its start.
        if (level > 3)
        {
            pivot.transform.localPosition = new Vector3(0, 0, -nowHeight);
        }
        else
        {
            pivot.transform.localPosition = Vector3.zero;
        }



        UpdateItem();
        // The flag is consumed here so the sequence plays once; ItemChange has already painted the
        // road one level behind for it.
        if (GameManager.Instance.isShowTaskLevel)
        {
            GameManager.Instance.isShowTaskLevel = false;
            StartCoroutine(ShowLevelUp());
        }
    }


    /// <summary>
    /// Moves the fx and camera to the previous node, marks it completed with its score, then does
    /// the same for the new current node. Input and recycling stay blocked throughout so the slot
    /// indexes used here keep their levels.
    /// </summary>
    IEnumerator ShowLevelUp()
    {
        ShellManager.Instance.boxObj.SetActive(true);
        // Adding 48 before the modulo keeps indexes non-negative: level 1 gives slot 47 as
        // previous and slot 0 as current.
        int preLevelIndex = ((level - 2 + bgNum * itemNum) % (bgNum * itemNum));
        int nowLevelIndex = ((level - 1 + bgNum * itemNum) % (bgNum * itemNum));

        isInChange = true;
        GetComponent<BoxCollider>().enabled = false;
        fxObj.transform.parent = roadObj[preLevelIndex].transform;
        fxObj.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(1f);

        GameCamera.Instance.nowPoint = roadObj[preLevelIndex].transform.position;
        GameCamera.Instance.CameraBehaviour.SwitchReadySp();
        yield return new WaitForSeconds(1f);
        roadObj[preLevelIndex].Set(level - 1, level);

        // The saved pair for level - 1 is used only if it exists; otherwise 1:0 is shown.
        if ((level - 1) * 2 <= scoreList.Count)
        {
            roadItem[preLevelIndex].SetIndex(level - 1, level, scoreList[(level - 2) * 2], scoreList[(level - 2) * 2 + 1]);
        }
        else
        {
            roadItem[preLevelIndex].SetIndex(level - 1, level, 1, 0);
        }

        GameCamera.Instance.nowPoint = roadObj[nowLevelIndex].transform.position;
        GameCamera.Instance.CameraBehaviour.SwitchReadySp();

        yield return new WaitForSeconds(0.5f);
        // The line to the level just won was left yellow by ItemChange and turns blue only now.
        markPointArry[flagX].lineObjYellow[flagY].SetActive(false);
        markPointArry[flagX].lineObjBlue[flagY].SetActive(true);

        roadObj[nowLevelIndex].Set(level, level);

        roadItem[nowLevelIndex].SetIndex(level, level, 1, 0);
        fxObj.transform.parent = roadObj[nowLevelIndex].transform;
        fxObj.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(1.5f);
        GameCamera.Instance.CameraBehaviour.SwitchReady();
        GetComponent<BoxCollider>().enabled = true;
        ShellManager.Instance.boxObj.SetActive(false);
        isInChange = false;
    }


    public void OnDrag(Vector2 delta)
    {

        Vector2 mousePosition = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        Vector2 dragDis = mousePosition - lastTouch;
        lastTouch = mousePosition;

        speedX = Mathf.Lerp(speedX, dragDis.x / Time.fixedDeltaTime, 1);
        speedZ = Mathf.Lerp(speedZ, dragDis.y / Time.fixedDeltaTime, 1);

        // speedZ keeps the last NGUI drag delta so OnPress can fling with it on release.
        speedX = delta.x;
        speedZ = delta.y;

        Vector3 position = pivot.localPosition;

        // An upward drag raises pivot z; a 20-pixel drag moves it 0.7.
        position.z += speedZ * speedCoeffDrag;
        fz = position.z;

        ClampScrollZ(ref fz, true);
        position.z = fz;
        pivot.localPosition = position;
        // A spring left running by an earlier release would pull against the finger, so it is
        // stopped.
        SpringPosition sp = pivot.GetComponent<SpringPosition>();
        if (sp != null)
        {
            sp.enabled = false;
        }

    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Zeroing speedZ means a tap with no drag springs back with no fling.
            speedZ = 0;
            lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        }
        else
        {
            Vector3 start = pivot.transform.localPosition;
            Vector3 pos = pivot.transform.localPosition;

            // Target is the current z plus the fling, clamped to the strict range so the spring
            // ends in bounds even after a drag used the extra margin.
            fz = pos.z + speedZ * speedCoeffPress;

            ClampScrollZ(ref fz);

            start.z = fz;
            // ignoreTimeScale keeps the spring moving while the game is paused.
            SpringPosition sp = SpringPosition.Begin(pivot.gameObject, start, 4);
            sp.ignoreTimeScale = true;
        }
    }



    /// <summary>
    /// Repaints strip i for its current lap: numbers, node states, scores, fx and path lines of its
    /// twelve slots.
    /// </summary>
    private void ItemChange(int i)
    {
        // The start marker appears only while strip 0 shows the first lap.
        if (i == 0)
        {
            if (stripLaps[i] == 0)
            {
                BgManager.Instance.startObj.SetActive(true);
            }
            else
            {
                BgManager.Instance.startObj.SetActive(false);
            }
        }


        if (stripLaps[i] < 0)
        {
            return;
        }

        for (int n = 0; n < itemNum; n++)
        {
            // Slot showing the current level (level - 1 is its zero-based number): strip height
            // plus the mark point's z, less 11, becomes the target pivot height.
            if (i * itemNum + n + stripLaps[i] * (itemNum * bgNum) == level - 1 && !isInitHeight)
            {
                isInitHeight = true;
                float bgHigh = i * itemH;
                Vector3 markPos = roadObj[i * itemNum + n].transform.parent.localPosition;
                nowHeight = bgHigh + markPos.z - 11;
            }

            // One-based level number; strip 2, slot 3, lap 1 gives 24 + 3 + 48 + 1 = 76.
            int index = i * itemNum + n + stripLaps[i] * itemNum * bgNum + 1;

            // While a level-up is pending the road is painted as if still on the previous level.
            if (GameManager.Instance.isShowTaskLevel)
            {
                roadObj[i * itemNum + n].Set(index, level - 1);
            }
            else
            {
                roadObj[i * itemNum + n].Set(index, level);
            }



            if (index > scoreList.Count / 2 || index == 0)
            {
                roadItem[i * itemNum + n].SetIndex(index, level, 1, 0);
            }
            else
            {
                if (GameManager.Instance.isShowTaskLevel)
                {
                    roadItem[i * itemNum + n].SetIndex(index, level - 1, scoreList[(index - 1) * 2], scoreList[(index - 1) * 2 + 1]);
                }
                else
                {
                    roadItem[i * itemNum + n].SetIndex(index, level, scoreList[(index - 1) * 2], scoreList[(index - 1) * 2 + 1]);
                }
            }

            // Only slots at the current level's ring position touch the fx: it attaches if this
            // lap holds the current level and hides if a recycled strip shows another lap there.
            if (index % (bgNum * itemNum) == level % (bgNum * itemNum))
            {
                if (index == level)
                {
                    fxObj.SetActive(true);
                    fxObj.transform.parent = roadObj[i * itemNum + n].transform;
                    fxObj.transform.localPosition = Vector3.zero;
                }
                else
                {
                    fxObj.SetActive(false);
                }
            }



            // Lines to completed levels are blue and the rest yellow, except that the level just
            // won stays yellow until ShowLevelUp switches it.
            if (index < level)
            {
                if (GameManager.Instance.isShowTaskLevel && index == level - 1)
                {
                    flagX = i;
                    flagY = n;
                    markPointArry[i].lineObjYellow[n].SetActive(true);
                    markPointArry[i].lineObjBlue[n].SetActive(false);
                }
                else
                {
                    markPointArry[i].lineObjYellow[n].SetActive(false);
                    markPointArry[i].lineObjBlue[n].SetActive(true);
                }

            }
            else
            {
                markPointArry[i].lineObjYellow[n].SetActive(true);
                markPointArry[i].lineObjBlue[n].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves strips that scrolled out of range a full ring (228) and repaints them.
    /// </summary>
    private void UpdateItem()
    {
        for (int i = 0; i < bgNum; i++)
        {
            float thisHigh = bgArry[i].transform.localPosition.z;
            Vector3 pivotPos = pivot.transform.localPosition;
            bgHeight = thisHigh + pivotPos.z;
            // bgHeight is the strip's z after the pivot offset; strip 0 at 0 with the pivot at -180
            // gives -180 < -171, so it moves to 228 and shows the next lap.
            if (bgHeight < -3 * itemH)
            {
                bgArry[i].transform.localPosition = new Vector3(0, 0, bgArry[i].transform.localPosition.z + bgNum * itemH);
                stripLaps[i]++;

                ItemChange(i);
            }
            else if (bgHeight > itemH + 20)
            {
                // The strip moves back a lap and repaints only while its lap is above 0.
                if (stripLaps[i] > 0)
                {
                    stripLaps[i]--;
                    bgArry[i].transform.localPosition = new Vector3(0, 0, bgArry[i].transform.localPosition.z - bgNum * itemH);
                    ItemChange(i);
                }
            }
        }
    }


    void LateUpdate()
    {
        // Recycling pauses during the level-up so the slots ShowLevelUp uses keep their levels.
        if (!isInChange)
        {
            UpdateItem();
        }

        UpdateItemTween();
    }

    /// <summary>
    /// Every 0.2 s, replays the tween of one slot column on all four strips, sweeping the twelve
    /// columns in 2.4 s.
    /// </summary>
    void UpdateItemTween()
    {
        tweenTime += Time.deltaTime;
        if (tweenTime > 0.2f)
        {
            tweenTime = 0;
            for (int i = 0; i < bgNum; i++)
            {
                roadItem[tweenNum + i * itemNum].tweener.ResetToBeginning();
                roadItem[tweenNum + i * itemNum].tweener.PlayForward();
            }
            tweenNum++;
            if (tweenNum == itemNum)
            {
                tweenNum = 0;
            }
        }
    }

    /// <summary>
    /// Limits pivot z to the range from minZ to maxZ; a drag may go 5 beyond the top
    /// and 10 beyond the bottom, which the release spring removes.
    /// </summary>
    private void ClampScrollZ(ref float y, bool isDrag = false)
    {
        // Part 0 gives -28.5 - 3 = -31.5, cast to -31; part 1 gives -60. The upper bound is lap *
        // 228.
        int minZ = (int)((-nowItemH) * (nowPart + 1) - 3);
        int maxZ = nowRecyNum * bgNum * (int)itemH;
        if (isDrag)
        {
            if (y > maxZ + 5)
            {
                y = maxZ + 5;
            }
            if (y < minZ - 10)
            {
                y = minZ - 10;
            }
        }
        else
        {
            if (y > maxZ)
            {
                y = maxZ;
            }
            if (y < minZ)
            {
                y = minZ;
            }
        }
    }
}
