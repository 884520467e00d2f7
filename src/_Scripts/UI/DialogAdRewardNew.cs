/*
 * Shows a reward dialog for a free skin (type 0) or ball (other types) that stays open after the
 * reward is granted and turns into a confirmation screen. Set builds the preview model and title,
 * and CloseAction destroys the model, closes, and has the shell show its progress view. WatchAD
 * grants at once in the Windows editor; otherwise it shows a video ad with AdDone as callback, or
 * closes when none is ready. AdDone hides the ad button, relabels the close button, stores the
 * item, and shows the effect and a message. For skins it also plays the model's reward animation.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogAdRewardNew : UIDialog
    {
        public UITexture rewardTex;
        public UILabel labelName;
        public GameObject fxObj;
        public GameObject buttonAd;
        public GameObject buttonClose;
        public GameObject labelGet;

        private int _index;
        /// <summary>
        /// Cached by Set and read by AdDone, so Set must run before WatchAD.
        /// </summary>
        private int _type;

        public void Set(int index, int type)
        {
            this._index = index;
            this._type = type;
            if (type == 0)
            {
                labelName.text = "获取免费皮肤";

            }
            else
            {
                labelName.text = "获取免费篮球";

            }

            FakeManager.Instance.CreateReward(index, type);
            rewardTex.mainTexture = FakeManager.Instance.ModelTex;

        }

        public override void CloseAction()
        {
            FakeManager.Instance.DestroyReward();

            Close();

            ShellManager.Instance.ShowProgress();
        }

        public void WatchAD()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
        // In the Windows editor no ad is requested and the grant path runs immediately.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdDone();
            return;
        }
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "show");
                // Both the ad-specific and the summary events are logged as shown, matching the
                // two success events logged in AdDone.
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                Platform.ShowVideoAds(AdDone);
            }
            else
            {
                Platform.ToastLong("NO INTERNET CONNECTION");

                CloseAction();
            }

        }

        private void AdDone()
        {
            // The dialog stays open, so hiding the ad button keeps the reward from being claimed a
            // second time; the close button's text is set on its child named Label.
            buttonAd.SetActive(false);
            buttonClose.transform.Find("Label").GetComponent<UILabel>().text = "已领取";

            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "success");

            if (_type == 0)
            {
                // Only the item and its flag are stored here; no StartUnlock call follows in this
                // dialog.
                LocalDataManager.SetInventoryId(E_InventoryType.Role, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Role, _index, false);

                GameManager.Instance.skinIdPlayer = _index;
                labelGet.GetComponent<UILabel>().text = "获得一个新的角色！";

            }
            else
            {
                LocalDataManager.SetInventoryId(E_InventoryType.Ball, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, _index, false);
                labelGet.GetComponent<UILabel>().text = "获得一个新篮球！";
            }

            fxObj.SetActive(true);
            if(_type == 0)
            {
                // The model's reward animation plays only for skins.
                FakeManager.Instance.RewardPlay();
            }
            labelGet.SetActive(true);
            labelName.text = "恭喜您";
        }
    }
}
