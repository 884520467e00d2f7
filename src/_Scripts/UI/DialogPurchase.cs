/*
 * Builds a vertical list of six purchase items from the PurchaseItem prefab, gives each its index
 * 0-5, and plays the close sound when closing.
 */
using _Scripts.UI._UIBase;

using UnityEngine;

namespace _Scripts.UI
{
    public class DialogPurchase : UIDialog
    {
        public Transform root;

        int h = 140;

        public void Set()
        {
            GameObject prefab = Resources.Load("UI/Item/PurchaseItem") as GameObject;
            for (int i = 0; i < 6; i++)
            {
                var card = Instantiate(prefab);
                card.transform.parent = root;

                // Items step down by h = 140 units: item 0 at y 0, item 5 at y -700.
                card.transform.localPosition = new Vector3(0, - i * h, 0);
                card.transform.localScale = Vector3.one;
                card.GetComponent<PurchaseItem>().Set(i);
            }
        }

        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }

    }
}
