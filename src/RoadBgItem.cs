/*
 * Scrolls a vertical level map built from three background strips of height h, each holding six
 * RoadItem markers, so one pass covers 18 levels. When a strip leaves the view, it is moved three
 * strips up or down and its lap in stripLaps changes. ItemChange then renumbers its markers as
 * strip * 6 + slot + lap * 18. Init reads the saved level and scores, places the lock and effect,
 * and positions the pivot. Drag and release move the pivot within ClampScrollY, and LateUpdate
 * recycles the strips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RoadBgItem : MonoBehaviour
{
    /// <summary>
    /// Start heights of the three strips, spaced exactly h apart.
    /// </summary>
    int[] initHeight = new int[] { 950, 2522, 4094 };

    [System.NonSerialized]
    public RoadItem[] roadItem;
    public Transform pivot;
    float speedX = 0;
    float speedY = 0;
    Vector2 lastTouch;
    float fy;
    float speedCoeff = 20f;
    public GameObject[] bgArry;
    public Transform[] markPoint;
    public LineItem[] lineArry;
    public GameObject lockObj;
    public UIWidget widget;
    public GameObject fxObj;

    /// <summary>
    /// Lap holding the current level, and the lap on which the lock sits.
    /// </summary>
    int nowRecyNum = 0;
    int aimRecyNum = 0;

    /// <summary>
    /// Height of one strip in local units.
    /// </summary>
    int h = 1572;

    int level = 0;
    /// <summary>
    /// Strip part (0 to 2) of the current level, and of the next, locked part.
    /// </summary>
    int nowPart = 0;
    int aimPart = 0;

    /// <summary>
    /// Pivot offset that brings the current level's marker into view; ItemChange sets it.
    /// </summary>
    float nowHeight = 0;

    bool isInit = false;

    /// <summary>
    /// Two saved scores per finished level, stored one after the other.
    /// </summary>
    List<int> scoreList;
    /// <summary>
    /// True while the level-up animation runs; it pauses strip recycling.
    /// </summary>
    bool isInChange = false;

    void FirstInit()
    {
        stripLaps = new int[3];
        GameObject obj = Resources.Load("UI/Item/RoadItem") as GameObject;
        // The 18 markers are stored so that strip j, slot i is at j * 6 + i, with each strip
        // reusing the same six mark point positions.
        roadItem = new RoadItem[18];
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < 6; i++)
            {
                GameObject itemObj = GameObject.Instantiate(obj);
                itemObj.transform.parent = bgArry[j].transform;
                itemObj.transform.localScale = Vector3.one;

                itemObj.transform.localPosition = markPoint[i].transform.localPosition;
                roadItem[j * 6 + i] = itemObj.GetComponent<RoadItem>();
            }
        }
    }

    public void Init()
    {
        if(!isInit)
        {
            isInit = true;
            FirstInit();
        }
        for(int i=0;i<3;i++)
        {
            bgArry[i].transform.localPosition = new Vector3(0, initHeight[i], 0);
        }

        scoreList = new List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
        level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel,1);
        // For example, level 25 gives nowPart (25 % 18) / 6 = 1, aimPart 2 and nowRecyNum 1.
        nowPart = (level % 18) / 6;
        aimPart = (nowPart + 1) % 3;
        nowRecyNum = level / 18;
        // The lock sits on the strip after the current part, 600 units up.
        lockObj.transform.parent = bgArry[aimPart].transform;
        lockObj.transform.localPosition = new Vector3(0, 600, 0);

        // When the current part is the last strip, the next part starts the following lap.
        if(nowPart == 2)
        {
            aimRecyNum = nowRecyNum + 1;
        }
        else
        {
            aimRecyNum = nowRecyNum;
        }

        // All strips start on the current lap, because their positions were reset just above.
        stripLaps[0] = nowRecyNum;
        stripLaps[1] = nowRecyNum;
        stripLaps[2] = nowRecyNum;

        // This runs while isShowTaskLevel is still set, so the line into the new level can animate
        // before the flag is cleared below.
        for (int i = 0; i < 3; i++)
        {
            ItemChange(i);
        }

        if (GameManager.Instance.isShowTaskLevel)
        {
            GameManager.Instance.isShowTaskLevel = false;
            StartCoroutine(ShowLevelUp());
        }
        else
        {
            // For levels 1 to 3, the map stays at its origin.
            if (level > 3)
            {
                pivot.transform.localPosition = new Vector3(0, -nowHeight, 0);
            }
            else
            {
                pivot.transform.localPosition = Vector3.zero;
            }
        }

        UpdateItem();
    }

    IEnumerator ShowLevelUp()
    {
        if (level > 3)
        {
            // Starts 200 above the target, so the spring at the end visibly moves to the new
            // level.
            pivot.transform.localPosition = new Vector3(0, -nowHeight + 200, 0);
        }
        else
        {
            pivot.transform.localPosition = Vector3.zero;
        }
        
        isInChange = true;
        // Input and recycling pause for the two seconds of the effect.
        this.GetComponent<BoxCollider>().enabled = false;
        fxObj.SetActive(false);
        yield return new WaitForSeconds(1);
        fxObj.SetActive(true);
        yield return new WaitForSeconds(1);
        this.GetComponent<BoxCollider>().enabled = true;
        isInChange = false;
        if (level > 3)
        {
            SpringPosition.Begin(pivot.gameObject, new Vector3(0, -nowHeight, 0), 5);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        Vector2 mousePosition = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        Vector2 offset = mousePosition - lastTouch;
        lastTouch = mousePosition;
        speedX = Mathf.Lerp(speedX, (offset.x / Time.fixedDeltaTime), 1);
        speedY = Mathf.Lerp(speedY, (offset.y / Time.fixedDeltaTime), 1);
        speedX = delta.x;
        speedY = delta.y;

        Vector3 pos = pivot.localPosition;
        // The pivot follows the vertical part of the drag delta, and the clamp keeps it between
        // the lap bound and the lock bound.
        pos.y += speedY;

        fy = pos.y;
        ClampScrollY(ref fy);
        pos.y = fy;

        pivot.localPosition = pos;
        SpringPosition spring = pivot.GetComponent<SpringPosition>();
        // Stops a running release or level-up spring from pulling against the drag.
        if (spring != null)
        {
            spring.enabled = false;
        }
    }


    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            speedY = 0;
            lastTouch = UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        }
        else
        {
            Vector3 startPos = pivot.transform.localPosition;
            Vector3 pos = pivot.transform.localPosition;
            // On release, the last drag delta is projected 20 times further, so a delta of 10 ends
            // 200 beyond the current position before clamping and a spring settle.
            fy = pos.y + speedY * speedCoeff;

            ClampScrollY(ref fy);
            startPos.y = fy;
            SpringPosition spring = SpringPosition.Begin(pivot.gameObject, startPos, 13);
            // Keeps the spring moving when timeScale is zero.
            spring.ignoreTimeScale = true;
        }
    }

    /// <summary>
    /// Lap count per strip, which goes negative when scrolling back before the first lap.
    /// </summary>
    int[] stripLaps;
    int nowLineId;
    int nowLineIndex;

    void ItemChange(int i)
    {
        // bgArry[3] shows and the first line root hides only on lap 0, where strip 0 starts the
        // map.
        if (i == 0)
        {
            if (stripLaps[i] == 0)
            {
                bgArry[3].SetActive(true);
                lineArry[0].HideRoot(0);
            }
            else
            {
                bgArry[3].SetActive(false);
                lineArry[0].ShowRoot(0);
            }
        }

        if (i == aimPart)
        {
            // The lock shows only while the locked strip is on the lap that holds the next part.
            if (stripLaps[i] == aimRecyNum)
            {
                lockObj.SetActive(true);
            }
            else
            {
                lockObj.SetActive(false);
            }
        }

        // Markers on a strip with a negative lap are left as they were.
        if(stripLaps[i] < 0)
        {
            return;
        }
        for(int j=0;j<6;j++)
        {
            int index;
            // nowHeight is i * h plus the marker's local y plus 240, and the pivot is later moved
            // to -nowHeight.
            if (i * 6 + j + stripLaps[i] * 18 == level)
            {
                float bgHigh = i * h;
                Vector3 itemPos = roadItem[i * 6 + j].transform.localPosition;
                nowHeight = bgHigh + itemPos.y + 240;
            }
            index = i * 6 + j + stripLaps[i] * 18;
            // Levels without stored scores, and level 0, get 1 and 0. Otherwise level n reads
            // entries 2n - 2 and 2n - 1.
            if (index > scoreList.Count / 2 || index == 0)
            {
                roadItem[i * 6 + j].SetIndex(index, level, 1, 0);
            }
            else
            {
                roadItem[i * 6 + j].SetIndex(index, level, scoreList[(index - 1) * 2], scoreList[(index - 1) * 2 + 1]);
            }
            
            // The effect follows the slot of the current level, and is shown only when that slot
            // holds the current level on this lap.
            if(index % 18 == level % 18)
            {
                if(index == level)
                {
                    fxObj.SetActive(true);
                    fxObj.transform.parent = roadItem[i * 6 + j].transform;
                    fxObj.transform.localPosition = new Vector3(0, 5, 0);
                }
                else
                {
                    fxObj.SetActive(false);
                }
            }

            // Line segments up to the previous level turn yellow; the one leading into the current
            // level animates once after a level-up.
            if (index < level)
            {
                if (GameManager.Instance.isShowTaskLevel && index == level - 1)
                {
                    lineArry[i].ShowYellowAnim(j);
                }
                else
                {
                    lineArry[i].ShowYellow(j);
                }
            }
            else
            {
                lineArry[i].HideYellow(j);
            }
        }
    }

    private float bgHeight = 0;


    void UpdateItem()
    {
        for (int i = 0; i < 3; i++)
        {
            float bgItemLocalHeight = bgArry[i].transform.localPosition.y;
            Vector3 pivotPos = pivot.transform.localPosition;

            // The strip's position relative to the view.
            bgHeight = bgItemLocalHeight + pivotPos.y;
            // With h 1572, a strip below -1572 jumps up 4716 and gains a lap, and one above 3164
            // jumps down 4716 and loses a lap.
            if(bgHeight < -h )
            {
                bgArry[i].transform.localPosition = new Vector3(0, bgArry[i].transform.localPosition.y + 3 * h, 0);
                stripLaps[i]++;
                ItemChange(i);
            }
            else if(bgHeight > 2 * h + 20)
            {
                bgArry[i].transform.localPosition = new Vector3(0, bgArry[i].transform.localPosition.y - 3 * h, 0);
                stripLaps[i]--;
                ItemChange(i);
            }
        }

    }


    private void LateUpdate()
    {
        // Recycling waits until the level-up animation ends.
        if(isInChange)
        {
            return;
        }
        UpdateItem();
    }

    void ClampScrollY(ref float y)
    {
        // The upper bound lets the player scroll back through completed laps: 0 on the first lap,
        // plus 4716 per finished lap.
        int maxY = nowRecyNum * 3 * h;
        if (y > maxY)
        {
            y = maxY;
        }

        // The lower bound stops at the end of the locked part, adjusted for the widget height.
        // With nowPart 1 and height 1280, it is -3144 - 412 = -3556.
        int minY = -h * (nowPart + 1) + (widget.height - h - 120);
        if (y < minY)
        {
            y = minY;
        }
    }
}
