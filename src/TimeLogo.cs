/*
 * Shows the stage label for one round of the bracket: index chooses which indicator objects are
 * visible, and num chooses the stage name.
 */
using _Scripts.CsvData;
using _Scripts.UI._UIBase;
using UnityEngine;

public class TimeLogo : MonoBehaviour
{
    string[] stageNames = new string[] { 
        "EIGHT-FIANL",
        "QUARTER-FINAL" ,
        "SEMI-FINAL" ,
        "FIANL"  ,
    };
    public GameObject yesObj;
    public GameObject noObj;
    public UILabel labelInfo;
    public GameObject checkObj;

    /// <summary>
    /// Index 0 shows yesObj, 2 shows noObj, and 1 hides both along with checkObj; any other value
    /// leaves visibility unchanged. num must be 0 to 3 to index stageNames.
    /// </summary>
    public void Set(int num,int index)
    {
        switch (index)
        {
            case 0:
                yesObj.SetActive(true);
                noObj.SetActive(false);
                break;
            case 1:
                yesObj.SetActive(false);
                noObj.SetActive(false);
                checkObj.SetActive(false);
                break;
            case 2:

                yesObj.SetActive(false);
                noObj.SetActive(true);
                break;
        }
        labelInfo.text = stageNames[num];
    }
}
