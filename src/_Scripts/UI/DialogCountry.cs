/*
 * Lets the player pick a country flag from a grid and saves the choice when the dialog closes. Set
 * instantiates one CountryItem per flag under root, restores the saved flag and moves the
 * selection marker onto it. Select moves the marker and records the index. CloseAction persists
 * the index and refreshes the active menu.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogCountry : UIDialog
    {
        public Transform root;
        public GameObject selectObj;

        private Transform[] flagItems;
        private int selectedFlag;
        

        public void Set()
        {
            GameObject itemPrefab = Resources.Load("UI/Item/CountryItem") as GameObject;
            int itemHeight = 110;
            int itemWidth = 110;
            flagItems = new Transform[HelpUtil.flagNum];
            for (int i = 0; i < HelpUtil.flagNum; i++)
            {
                // Four items per row, with rows counting down from y = 4 × 110: flag 0 sits at (0,
                // 440) and flag 5 at (110, 330).
                int indexLine = 4-(i / 4);
                int indexRow = i % 4;

                GameObject tempObj = Instantiate(itemPrefab);

                tempObj.transform.parent = root;
                tempObj.transform.localPosition = new Vector3(indexRow * itemWidth, indexLine * itemHeight, 0);

                tempObj.transform.localScale = Vector3.one;


                
                tempObj.GetComponent<CountryItem>().Set(i);
                flagItems[i] = tempObj.transform;
                
            }

            // Defaults to flag 0 when nothing is saved. Select indexes flagItems, so it only works
            // after this loop has filled the array.
            selectedFlag = LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            Select(selectedFlag);

            
            

        }

        public void Select(int index)
        {
            selectedFlag = index;
            // Reparenting the marker to the item keeps it at a fixed small offset on that flag.
            selectObj.transform.parent = flagItems[index];
            selectObj.transform.localPosition = new Vector3(0, 2, 0);
        }

        public override void CloseAction()
        {
            base.CloseAction();
            LocalDataManager.SetLocalData(LocalDataType.PlayerFlag, selectedFlag);
            ShellManager.Instance.activeMenu.Refresh();
        }
    }
}
