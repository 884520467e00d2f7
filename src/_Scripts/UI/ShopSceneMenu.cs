/*
 * Runs the court scene shop. Its scene objects come from the inspector list sceneList instead of
 * being instantiated, and ShopItem receives them with the scene inventory keys. Dragging and
 * pressing the box steer the shop camera. Exiting hides every preview and restores the background
 * of the scene id stored in local data.
 */
using System.Collections.Generic;
using _Scripts;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopSceneMenu : ShellMenu
    {
        public GameObject box;

        private ShopItem shopItem;
        private bool IsInit = false;
        private List<int> indexList;
        /// <summary>
        /// Filled in the inspector. It needs at least as many entries as there are scene inventory
        /// keys, because OnExit indexes it by that count.
        /// </summary>
        public List<GameObject> sceneList;

        public override void Init()
        {
            base.Init();
            if (IsInit == false)
            {
                IsInit = true;
                indexList = CsvUtils.GetInventoryKey(E_InventoryType.Scene);

                GameObject shopItemObj = GameObject.Instantiate(Resources.Load("UI/Item/ShopItem")) as GameObject;
                shopItemObj.transform.parent = mainController.transform;
                shopItemObj.transform.localPosition = Vector3.zero;
                shopItemObj.transform.localScale = Vector3.one;
                this.shopItem = shopItemObj.GetComponent<ShopItem>();
                this.shopItem.Init(this.indexList, this.sceneList);
                UIEventListener.Get(box).onDrag += this.onDrag;
                UIEventListener.Get(box).onPress += this.onPress;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShopScene();
            this.shopItem.onEnter();
            FakeManager.Instance.HideSceneAnim();
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < this.indexList.Count; i++)
            {
                sceneList[i].SetActive(false);
            }
            // The previews are hidden first; then BgManager shows the stored scene and resets its
            // colours before the scene animation plays again.
            this.shopItem.onExit();
            FakeManager.Instance.HideScene();
            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            BgManager.Instance.InitColor();
            FakeManager.Instance.ShowSceneAnim();
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            GameCamera.Instance.CameraBehaviour.OnDragScene(delta);
        }

        public void onPress(GameObject go, bool isPress)
        {
            GameCamera.Instance.CameraBehaviour.isPressInScene = isPress;
        }
    }
}
