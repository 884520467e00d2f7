/*
 * Shows the player's experience total and current rank, with a step suffix of I, II or III, the
 * tier logo, and an effect moved onto the tier's marker in texArry.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

namespace _Scripts.UI
{
    public class DialogInfo : UIDialog
    {
        public UILabel labelNum;
        public UILabel labelLevel;
        public UISprite rankLogo;
        public Transform[] texArry;
        public GameObject fxObj;


        public void Set()
        {
            int tempExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);

            _Scripts.CsvData.Rank now = CsvUtils.GetRankByScore(tempExp);
            // Ids pack three steps per tier: id 5 gives step 1 ("II") and tier 1, so the effect
            // moves to texArry[1].
            int rankStepIndex = (now.id - 1) % 3;
            int rankIndex = (now.id - 1) / 3;
            labelNum.text = tempExp.ToString();
            switch (rankStepIndex)
            {
                case 0:
                    labelLevel.text = now.stepName + " I";
                    break;
                case 1:
                    labelLevel.text = now.stepName + " II";
                    break;
                // Any step other than 0 or 1 shows III.
                default:
                    labelLevel.text = now.stepName + " III";
                    break;
            }


            HelpUtil.GetRankLogoName(rankLogo,rankIndex);
            rankLogo.MakePixelPerfect();

            fxObj.transform.position = texArry[rankIndex].transform.position;
        }

        public override void CloseAction()
        {
            Close();
        }
    }
}
