/*
 * Holds the ten actor spawn points and the key pickup positions for the scene, reached through the
 * static Instance set in Awake. Awake finds the points, attaches two sets of hidden spawn markers
 * to each, and caches key positions. Show picks which marker set is visible. getPos maps an actor
 * id through the tutorial remapping before looking up its point.
 */
using UnityEngine;

public class PointManager : MonoBehaviour
{
    public static PointManager Instance;
    public GameObject point0;
    public GameObject point1;
    [System.NonSerialized]
    public Transform[] point;
    [System.NonSerialized]
    public GameObject[] born0;
    [System.NonSerialized]
    public GameObject[] born1;
    public GameObject keyRoot;

    Vector3[] keyArry;
    Vector3[] initKeyArry;

    void Awake()
    {
        Instance = this;
        // The points are the children "Point0" to "Point9" of point1, so actor ids must stay
        // within 0 to 9 after remapping.
        point = new Transform[10];
        born0 = new GameObject[10];
        born1 = new GameObject[10];
        for (int j = 0; j < 10; j++)
        {
            point[j] = point1.transform.Find("Point" + j);
        }
        for (int j = 0; j < 10; j++)
        {
            // Each point gets one marker from each prefab, raised 0.8 units and hidden until Show.
            born0[j] = Instantiate(Resources.Load("Misc/born")) as GameObject;
            born0[j].transform.parent = point[j];
            born0[j].transform.localPosition = new Vector3(0, 0.8f, 0);
            born0[j].transform.localScale = Vector3.one;
            born0[j].SetActive(false);
        }

        for (int j = 0; j < 10; j++)
        {
            born1[j] = Instantiate(Resources.Load("Misc/born1")) as GameObject;
            born1[j].transform.parent = point[j];
            born1[j].transform.localPosition = new Vector3(0, 0.8f, 0);
            born1[j].transform.localScale = Vector3.one;
            born1[j].SetActive(false);
        }

        keyArry = new Vector3[keyRoot.transform.childCount];
        // The three start keys come from the children named Point8, Point13 and Point11, in slots
        // 0, 1 and 2; a missing name leaves its slot at zero.
        initKeyArry = new Vector3[3];
        for (int i = 0; i < keyRoot.transform.childCount; i++)
        {
            keyArry[i] = keyRoot.transform.GetChild(i).position;
            if (keyRoot.transform.GetChild(i).name == "Point8")
            {
                initKeyArry[0] = keyRoot.transform.GetChild(i).position;
            }
            else if (keyRoot.transform.GetChild(i).name == "Point13")
            {
                initKeyArry[1] = keyRoot.transform.GetChild(i).position;
            }
            else if (keyRoot.transform.GetChild(i).name == "Point11")
            {
                initKeyArry[2] = keyRoot.transform.GetChild(i).position;

            }
        }
    }
    public void Show(int id)
    {
        // Id 3 shows the born1 set; any other id shows born0, so exactly one set is visible.
        if (id == 3)
        {
            for (int j = 0; j < 10; j++)
            {
                born1[j].SetActive(true);
                born0[j].SetActive(false);
            }

        }
        else
        {
            for (int j = 0; j < 10; j++)
            {
                born1[j].SetActive(false);
                born0[j].SetActive(true);
            }

        }

    }
    public Vector3 getPos(int actorId)
    {
        actorId = GetCurrentId(actorId);
        return point[actorId].position;
    }
    public int GetCurrentId(int actorId)
    {
        // In Tutorial mode, every actor but actor 0 is moved six slots up for one tutorial number,
        // which depends on Platform.GetVersion32; e.g. actor 2 becomes 8.
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            int tutorNum = GameManager.Instance.modeManager.tutorNum;
            if (Platform.GetVersion32() == 0)
            {
                if (tutorNum == 1 && actorId >= 1)
                {
                    actorId = actorId + 6;
                }
            }
            else
            {
                if (tutorNum == 2 && actorId >= 1)
                {
                    actorId = actorId + 6;
                }
            }
            return actorId;
        }
        return actorId;
    }

    public Vector3 GetKeyPos()
    {
        // The max is exclusive for ints, so any child can be picked; an empty keyRoot makes the
        // index out of range.
        return keyArry[Random.Range(0, keyArry.Length)];
    }
    public Vector3 GetInitKeyPos(int index)
    {

        // The index is 1-based: 1 to 3 map to slots 0 to 2.
        return initKeyArry[index-1];
    }
}
