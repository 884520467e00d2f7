/*
 * Runs the role shop the same way as the ball shop. The first Init creates one hidden actor model
 * per role inventory key under the shop root, scaled for its CSV model type and skinned, and
 * passes the keys and models to a ShopItem. Entering switches the camera to the shop view, lets
 * ShopItem show its selection and sends an OpenPage analytics event with id 2. Dragging turns the
 * current model, and exiting hides all models.
 */
using _Scripts;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI
{
    public class ShopRoleMenu : ShellMenu
    {
        public GameObject box;

        private Vector3 rot = Vector3.zero;
        private float speed = 1f;
        private ShopItem shopItem;
        private bool IsInit = false;
        private List<int> indexList;
        /// <summary>
        /// roleList[i] is the model for indexList[i], in the order ShopItem receives them.
        /// </summary>
        private List<GameObject> roleList;

        private int onNum;
        private int rangeNum;
        private GameObject currentObj;

        public override void Init()
        {
            base.Init();
            if (IsInit)
            {
                return;
            }
            IsInit = true;

            this.indexList = CsvUtils.GetInventoryKey(E_InventoryType.Role);
            this.roleList = new List<GameObject>();

            for (int i = 0; i < this.indexList.Count; i++)
            {
                var roleObj = GameObject.Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(this.indexList[i]).resource)) as GameObject;
                roleObj.transform.parent = GameManager.Instance.shopRoot;
                roleObj.transform.localPosition = HelpUtil.defRolePos;
                roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(this.indexList[i]).modelType);
                GameManager.Instance.SetActorSkin(roleObj, false);
                roleObj.SetActive(false);
                // A separate RoleShadow child is added only when the quality setting turns shadows
                // and outlines off.
                if (!QualityManager.isShowShadowAndOutline())
                {
                    var shadow = GameObject.Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                    shadow.transform.parent = roleObj.transform;
                    shadow.transform.localPosition = Vector3.zero;
                }
                this.roleList.Add(roleObj);
            }

            GameObject shopItemObj = GameObject.Instantiate(Resources.Load("UI/Item/ShopItem")) as GameObject;
            shopItemObj.transform.parent = mainController.transform;
            shopItemObj.transform.localPosition = Vector3.zero;
            shopItemObj.transform.localScale = Vector3.one;
            this.shopItem = shopItemObj.GetComponent<ShopItem>();
            this.shopItem.Init(this.indexList, this.roleList);
            UIEventListener.Get(box).onDrag += this.onDrag;
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            // base.OnEnter runs before Init here, so on the first entry the models are created
            // inside this call.
            base.OnEnter();
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShop();
            this.shopItem.onEnter();
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties.Add("id", 2);
            ThinkingAnalytics.ThinkingAnalyticsAPI.Track("OpenPage", properties, "");
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < this.indexList.Count; i++)
            {
                this.roleList[i].SetActive(false);
            }
            this.shopItem.onExit();
        }

        /// <summary>
        /// Same rule as the ball shop: a delta.x of 10 turns the current model by -10 degrees
        /// around y.
        /// </summary>
        public void onDrag(GameObject go, Vector2 delta)
        {
            currentObj = this.shopItem.GetCurrentObj();
            this.rot = currentObj.transform.localEulerAngles;
            this.rot.y += -delta.x * this.speed;
            currentObj.transform.localEulerAngles = this.rot;
        }
    }
}
