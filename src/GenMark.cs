/*
 * Editor helper that runs in edit mode as well as play mode. Setting flag in the inspector makes
 * the next Update fill the sibling RoadMarkPoint's three arrays from the first twelve children of
 * pointRoot, lineRootYellow and lineRootBlue. Each array is then sorted by local z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GenMark : MonoBehaviour {
    public bool flag = false;
    /// <summary>
    /// Each root must have at least this many children, or GetChild throws.
    /// </summary>
    int len = 12;

    void Update () {
        if (flag)
        {
            // Cleared first, so collection runs once per setting of the flag.
            flag = false;
            CollectMarks();
        }
    }

    void CollectMarks() {
        RoadMarkPoint rmp = GetComponent<RoadMarkPoint>();

        rmp.markPoint = new GameObject[len];
        for (int i = 0; i < len; ++i) {
            rmp.markPoint[i] = transform.Find("pointRoot").GetChild(i).gameObject;
        }
        SortByZ(rmp.markPoint);

        rmp.lineObjYellow = new GameObject[len];
        for (int i = 0; i < len; ++i)
        {
            rmp.lineObjYellow[i] = transform.Find("lineRootYellow").GetChild(i).gameObject;
        }
        SortByZ(rmp.lineObjYellow);

        rmp.lineObjBlue = new GameObject[len];
        for (int i = 0; i < len; ++i)
        {
            rmp.lineObjBlue[i] = transform.Find("lineRootBlue").GetChild(i).gameObject;
        }
        SortByZ(rmp.lineObjBlue);
    }

    //排序
    void SortByZ(GameObject[] arry)
    {
        // Bubble sort into ascending local z. After pass i the last i+1 slots are final, so the
        // inner loop stops one slot earlier on each pass.
        for (int i = 0; i < len - 1; ++i) {

            for (int j = 0; j < len - i - 1; ++j) {

                if (arry[j].transform.localPosition.z > arry[j + 1].transform.localPosition.z) {
                    GameObject temp = arry[j];
                    arry[j] = arry[j + 1];
                    arry[j + 1] = temp;
                }
            }
        }
    }
}
