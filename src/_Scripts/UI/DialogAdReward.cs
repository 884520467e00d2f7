/*
 * Shows a reward preview dialog that offers a free skin (type 0) or a free ball (any other type)
 * in return for watching a video ad. Set stores the item index and type, picks the title text, and
 * has FakeManager build the reward model, whose texture the dialog displays. WatchAD either starts
 * the ad with AdDone as its callback or closes the dialog when no ad is ready. AdDone grants the
 * item, logs analytics and closes. CloseAction destroys the reward model before closing, so every
 * exit path releases it.
 */
using ThinkingAnalytics;
using UnityEngine;
using System.Collections.Generic;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogAdReward : UIDialog
    {
        public UITexture rewardTex;
        public UILabel labelName;
        public GameObject[] ballTex;

        /// <summary>
        /// Item index and type cached by Set and read later by AdDone, so Set must run before
        /// WatchAD.
        /// </summary>
        private int _index;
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

            // The reward model must exist before ModelTex is read, so these two lines must stay in
            // this order.
            FakeManager.Instance.CreateReward(index, type);
            rewardTex.mainTexture = FakeManager.Instance.ModelTex;

        }

        public override void CloseAction()
        {
            FakeManager.Instance.DestroyReward();

            Close();

            
        }

        public void WatchAD()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "show");
                // AdDone runs only through this callback; whether it fires on a skipped ad is up
                // to Platform.
                Platform.ShowVideoAds(AdDone);
            }
            else
            {
                Platform.ToastLong("NO INTERNET CONNECTION");

                // Closing here also destroys the preview model, so nothing is granted on this
                // path.
                CloseAction();
            }

        }

        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "success");
            if (_type == 0)
            {
                // The same three steps run for either type: select the item at _index, set its
                // inventory flag to false, then start the unlock sequence for that inventory type.
                LocalDataManager.SetInventoryId(E_InventoryType.Role, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Role, _index, false);
                ShellManager.Instance.StartUnlock(E_InventoryType.Role);

                // Only the skin branch also switches the player's active skin to the new one.
                GameManager.Instance.skinIdPlayer = _index;

                Dictionary<string, object> properties = new Dictionary<string, object>();
                properties.Add("adsid", 1);
                properties.Add("Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1));
                // adsid 1 marks a skin reward and 2 a ball reward; Level_num is the stored task
                // level, read with 1 as the default.
                ThinkingAnalyticsAPI.Track("AdsExposure", properties, "");

            }
            else
            {
                LocalDataManager.SetInventoryId(E_InventoryType.Ball, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, _index, false);
                ShellManager.Instance.StartUnlock(E_InventoryType.Ball);

                Dictionary<string, object> properties = new Dictionary<string, object>()
                {
                    {"adsid", 2}, {"Level_num", LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1)}
                };
                ThinkingAnalyticsAPI.Track("AdsExposure", properties, "");
            }

            // Closing after the grant also destroys the preview model.
            CloseAction();
        }
    }
}
