using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogCountry : UIDialog
    {
        public Transform root;
        public GameObject selectObj;

        private Transform[] ts;
        private int now;
        

        public void Set()
        {
            GameObject tempItemObj = Resources.Load("UI/Item/CountryItem") as GameObject;
            int itemHeight = 110;
            int itemWidth = 110;
            ts = new Transform[HelpUtil.flagNum];
            for (int i = 0; i < HelpUtil.flagNum; i++)
            {
                int indexLine = 4-(i / 4);
                int indexRow = i % 4;

                GameObject tempObj = Instantiate(tempItemObj) as GameObject;

                tempObj.transform.parent = root;
                tempObj.transform.localPosition = new Vector3(indexRow * itemWidth, indexLine * itemHeight, 0);

                tempObj.transform.localScale = Vector3.one;


                
                tempObj.GetComponent<CountryItem>().Set(i);
                ts[i] = tempObj.transform;
                
            }

            now = LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            Select(now);

            
            

        }

        public void Select(int index)
        {
            now = index;
            selectObj.transform.parent = ts[index];
            selectObj.transform.localPosition = new Vector3(0, 2, 0);
        }

        public override void CloseAction()
        {
            base.CloseAction();
            LocalDataManager.SetLocalData(LocalDataType.PlayerFlag, now);
            ShellManager.Instance.activeMenu.Refresh();
        }
    }
}
