/*
 * Holds scene references to marker points and to yellow and blue line objects, with no behaviour
 * of its own.
 */
using UnityEngine;

public class RoadMarkPoint : MonoBehaviour
{
    public GameObject[] markPoint;
    public GameObject[] lineObjYellow;
    public GameObject[] lineObjBlue;
}
