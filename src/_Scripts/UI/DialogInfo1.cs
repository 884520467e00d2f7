/*
 * Moves a highlight background and effect onto the row for the stored league level, which defaults
 * to 1.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogInfo1 : UIDialog
    {
        public GameObject bg;
        public GameObject fxObj;
        private int h = 120;

        public void Set()
        {
            int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            // Rows are h = 120 apart with level 4 at y = 0: level 1 gives y = -360, and the effect
            // sits 45 units below the background.
            bg.transform.localPosition = new Vector3(0, (leagueLevel-4) * h, 0);

            Vector3 tempV3 = bg.transform.localPosition;

            tempV3.y -= 45;

            fxObj.transform.localPosition = tempV3;
        }

        public override void CloseAction()
        {
            Close();
        }
    }
}
