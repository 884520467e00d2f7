/*
 * Shows tutorial guide markers until the first full timed match is won. Start creates a pool of 30
 * step markers and four effect objects under ts only while FirstWholeMatch is unset; otherwise
 * step stays null and ShowStep returns early. ShowStep sets the line's start and end and picks
 * which effect to show. LateUpdate then lays the markers along that line every frame until
 * HideStep clears isShow. Awake sets the static Instance so other code can reach the manager.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.UI;

public class TutorMananger : MonoBehaviour
{
    public static TutorMananger Instance;
    public Transform ts;
    private GameObject tutorFx, tutorFx1, tutorFx2, tutorFx3;
    /// <summary>
    /// Pool of marker objects, created once and reused every frame; stepCount sets its size.
    /// </summary>
    GameObject[] step;
    int stepCount = 30;

    float fTime;
    bool isShow;
    Vector3 st, end, dir;

    void Awake()
    {
        TutorMananger.Instance = this;
    }
    void Start()
    {
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            step = new GameObject[stepCount];
            GameObject prefab = Resources.Load("Misc/tutorStep") as GameObject;
            for (int i = 0; i < stepCount; i++)
            {
                step[i] = Instantiate(prefab);
                step[i].transform.parent = ts;
                step[i].SetActive(false);
            }
            tutorFx = Instantiate(Resources.Load("Misc/tutorFx")) as GameObject;
            tutorFx.transform.parent = ts;
            tutorFx.SetActive(false);

            tutorFx1 = Instantiate(Resources.Load("Misc/tutorFx1")) as GameObject;
            tutorFx1.transform.parent = ts;
            tutorFx1.SetActive(false);

            tutorFx2 = Instantiate(Resources.Load("Misc/tutorFx2")) as GameObject;
            tutorFx2.transform.parent = ts;
            tutorFx2.SetActive(false);

            tutorFx3 = Instantiate(Resources.Load("Misc/tutorFx3")) as GameObject;
            tutorFx3.transform.parent = ts;
            tutorFx3.SetActive(false);
        }
    }

    /// <summary>
    /// While hidden, LateUpdate also turns the main effect off, so it does not stay on after
    /// HideStep.
    /// </summary>
    void LateUpdate()
    {
        if (isShow)
        {
            UpdateItem();
        }
        else
        {
            if (tutorFx != null)
            {
                if (tutorFx.activeSelf)
                {
                    tutorFx.SetActive(false);
                }
            }
        }
    }

    void UpdateItem()
    {
        // Markers are placed every 20 units from st toward end, beginning one step away, and any
        // that would pass end are hidden. Example: a distance of 65 shows markers at 20, 40 and
        // 60. At most stepCount markers appear, so lines longer than 600 units are cut short. Each
        // marker faces along the line.
        float spacing = 20;
        dir = (end - st).normalized * spacing;
        float dis = Vector3.Distance(end, st);

        for (int i = 0; i < stepCount; i++)
        {
            if (spacing * (i + 1) > dis)
            {
                step[i].SetActive(false);
            }
            else
            {
                step[i].SetActive(true);
                step[i].transform.position = st + dir * (i + 1);
                step[i].transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }
    }

    public void ShowStep(Vector3 startPos, Vector3 endPos, bool isDunk)
    {
        // The end point is flattened to height 0 before it is stored, while the start keeps its
        // height.
        endPos.y = 0;
        if (step == null)
            return;

        // When GetVersion32 returns 0, only the main effect is used, and it follows isDunk.
        if (Platform.GetVersion32() == 0)
        {
            if (tutorFx.activeSelf == false && isDunk == true)
            {
                tutorFx.SetActive(true);
            }
            if (tutorFx.activeSelf == true && isDunk == false)
            {
                tutorFx.SetActive(false);
            }
        }
        else
        {
            // With tutorNum 1, one of three side effects is chosen from the first actor's x: above
            // 100, above −100, or at most −100. The other two and the main effect are hidden, and
            // all of them are hidden when isDunk is false.
            if (GameManager.Instance.modeManager.tutorNum == 1)
            {
                if (isDunk == true)
                {
                    float x = GameManager.Instance.actorList[0].transform.position.x;
                    if (x > 100f)
                    {
                        if (!tutorFx3.activeSelf)
                        {
                            tutorFx3.SetActive(true);
                        }

                        tutorFx1.SetActive(false);
                        tutorFx2.SetActive(false);
                    }
                    else if (x > -100f)
                    {
                        if (!tutorFx1.activeSelf)
                        {
                            tutorFx1.SetActive(true);
                        }

                        tutorFx2.SetActive(false);
                        tutorFx3.SetActive(false);
                    }
                    else
                    {
                        if (!tutorFx2.activeSelf)
                        {
                            tutorFx2.SetActive(true);
                        }

                        tutorFx1.SetActive(false);
                        tutorFx3.SetActive(false);
                    }
                }
                else
                {
                    tutorFx1.SetActive(false);
                    tutorFx2.SetActive(false);
                    tutorFx3.SetActive(false);
                }
                tutorFx.SetActive(false);
            }
            else
            {
                // Other tutor numbers use the main effect as in the first branch and hide the side
                // effects.
                if (tutorFx.activeSelf == false && isDunk == true)
                {
                    tutorFx.SetActive(true);
                }
                if (tutorFx.activeSelf == true && isDunk == false)
                {
                    tutorFx.SetActive(false);
                }
                tutorFx1.SetActive(false);
                tutorFx2.SetActive(false);
                tutorFx3.SetActive(false);
            }
        }

        // isShow is set even when isDunk is false, so the markers still appear.
        isShow = true;
        st = startPos;
        end = endPos;
    }

    /// <summary>
    /// Hides all markers. The main effect is turned off by LateUpdate once isShow is false, while
    /// the side effects keep their current state.
    /// </summary>
    public void HideStep()
    {
        isShow = false;

        if (step != null)
        {
            for (int i = 0; i < stepCount; i++)
            {
                step[i].SetActive(false);
            }
        }
    }
}
