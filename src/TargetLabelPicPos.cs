/*
 * Holds a label object and lets callers set its text. Awake caches the UILabel component, and
 * SetLabel writes only once that cache is present.
 */
using _Scripts.CsvData;
using _Scripts.UI._UIBase;
using UnityEngine;

public class TargetLabelPicPos : MonoBehaviour
{
    public GameObject label;

    private UILabel labelInfo;

    private Vector3 rot;
    private Vector3 pos;

    private int id;


    void Awake()
    {
        labelInfo = label.GetComponent<UILabel>();
    }

    void Update()
    {
    }

    int[] arry0 = new int[] { 180, 0, -90, 90, 0 };
    int[] arry1 = new int[] { 180, 0, 90, -90, 0 };
    /// <summary>
    /// Does nothing if the label object has no UILabel component.
    /// </summary>
    public void SetLabel(string str)
    {
        if(labelInfo != null)
        {
            labelInfo.text = str;
        }
        
    }

}
