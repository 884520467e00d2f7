/*
 * Settings dialog with on/off toggles for sound, vibration and notifications. Each setting has an
 * object pair: the one ending in 0 is shown when the setting is on, the one ending in 1 when it is
 * off. Set reads the current values into the pairs, and each action writes one value and flips its
 * pair.
 */
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogSetting : UIDialog
    {
        public UnityEngine.GameObject sound0;
        public UnityEngine.GameObject sound1;

        public UnityEngine.GameObject vibrate0;
        public UnityEngine.GameObject vibrate1;

        public UnityEngine.GameObject notification0;
        public UnityEngine.GameObject notification1;

        /// <summary>
        /// Call on open, so that each toggle pair matches the stored sound and vibration flags and
        /// the platform notification state.
        /// </summary>
        public void Set()
        {
            if (LocalDataManager.isSound())
            {
                sound0.SetActive(true);
                sound1.SetActive(false);
            }
            else
            {
                sound0.SetActive(false);
                sound1.SetActive(true);
            }

            if (LocalDataManager.isVibrating())
            {
                vibrate0.SetActive(true);
                vibrate1.SetActive(false);
            }
            else
            {
                vibrate0.SetActive(false);
                vibrate1.SetActive(true);
            }

            if (Platform.IsNotificationOn())
            {
                notification0.SetActive(true);
                notification1.SetActive(false);
            }
            else
            {
                notification0.SetActive(false);
                notification1.SetActive(true);
            }
        }

        /// <summary>
        /// Turning sound off also stops the menu music that is already playing; the click sound
        /// plays before the flag is saved.
        /// </summary>
        public void UnSoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Sound, false);
            sound0.SetActive(false);
            sound1.SetActive(true);
            AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
        }

        public void UnVibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, false);
            vibrate0.SetActive(false);
            vibrate1.SetActive(true);
        }

        /// <summary>
        /// Turning sound back on restarts the menu music right away.
        /// </summary>
        public void SoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Sound, true);
            sound0.SetActive(true);
            sound1.SetActive(false);
            AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
        }

        public void VibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, true);
            vibrate0.SetActive(true);
            vibrate1.SetActive(false);
        }

        /// <summary>
        /// Notification state is kept by Platform rather than LocalDataManager, which is why Set
        /// reads it from there.
        /// </summary>
        public void NotiAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Platform.SetNotificationStatus(true);
            notification0.SetActive(true);
            notification1.SetActive(false);
        }

        public void UnNotiAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Platform.SetNotificationStatus(false);
            notification0.SetActive(false);
            notification1.SetActive(true);
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }
    }
}
