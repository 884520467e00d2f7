/*
 * Runs the ball shop. On the first Init it creates one hidden, kinematic ball per ball inventory
 * key under the shop root, each with a shadow that follows it and, when quality allows, an effect
 * child. It then hands the keys and balls to a ShopItem, which decides the current one. Dragging
 * the box spins the current ball around y, and pressing reports the press state to ShellManager.
 * Exiting hides every ball and the ball light.
 */
using System.Collections.Generic;
using _Scripts;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopBallMenu : ShellMenu
    {
        public GameObject box;

        private Vector3 rot = Vector3.zero;
        private const float speedX = 1f;
        private const float speedY = 0.5f;

        private ShopItem shopItem;
        private bool IsInit = false;
        private List<int> indexList;
        /// <summary>
        /// ballList[i] is the model for indexList[i]; ShopItem receives both lists in that order.
        /// </summary>
        private List<GameObject> ballList;

        private GameObject currentObj;

        public override void Init()
        {
            base.Init();
            if (IsInit)
            {
                return;
            }
            IsInit = true;

            this.indexList = CsvUtils.GetInventoryKey(E_InventoryType.Ball);
            this.ballList = new List<GameObject>();

            for (int i = 0; i < this.indexList.Count; i++)
            {
                // The prefab path is Ball/ followed by the ball's CSV resource name.
                var ballObj = GameObject.Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall(this.indexList[i]).resource)) as GameObject;
                ballObj.transform.parent = GameManager.Instance.shopRoot;
                ballObj.transform.localPosition = HelpUtil.defBallPos;
                ballObj.GetComponent<Rigidbody>().isKinematic = true;
                BallRot ballRot = ballObj.AddComponent<BallRot>();
                ballObj.SetActive(false);
                ballObj.layer = HelpUtil.ballLayer;
                NGUITools.SetChildLayer(ballObj.transform, HelpUtil.ballLayer);
                // The shadow is a sibling rather than a child, so it does not turn with the ball;
                // ShadowFollow tracks the ball's transform instead.
                var shadow = GameObject.Instantiate(Resources.Load("Misc/BallShadow")) as GameObject;
                shadow.transform.parent = ballObj.transform.parent;
                shadow.AddComponent<ShadowFollow>().target = ballObj.transform;
                ballRot.shadow = shadow;
                if(QualityManager.isShowFx())
                {
                    var fx = GameObject.Instantiate(Resources.Load(CsvUtils.GetBallFxName(this.indexList[i]))) as GameObject;
                    fx.transform.parent = ballObj.transform;
                    fx.transform.localPosition = Vector3.zero;
                    fx.transform.localScale = Vector3.one;
                }
                this.ballList.Add(ballObj);
            }

            GameObject shopItemObj = GameObject.Instantiate(Resources.Load("UI/Item/ShopItem")) as GameObject;
            shopItemObj.transform.parent = mainController.transform;
            shopItemObj.transform.localPosition = Vector3.zero;
            shopItemObj.transform.localScale = Vector3.one;
            this.shopItem = shopItemObj.GetComponent<ShopItem>();
            this.shopItem.Init(this.indexList, this.ballList);
            UIEventListener.Get(box).onDrag += this.onDrag;
            UIEventListener.Get(box).onPress += this.onPress;
        }

        /// <summary>
        /// Start also runs Init so the balls exist before the first entry; the IsInit guard makes
        /// later calls skip creation.
        /// </summary>
        public void Start()
        {
            Init();
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShop();
            this.shopItem.onEnter();
            ShellManager.Instance.ballLight.SetActive(true);
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < this.indexList.Count; i++)
            {
                this.ballList[i].SetActive(false);
            }
            ShellManager.Instance.ballLight.SetActive(false);
            this.shopItem.onExit();
        }

        /// <summary>
        /// Rotation is relative to the current angle: a delta.x of 10 turns the ball by -10 degrees
        /// around y.
        /// </summary>
        public void onDrag(GameObject go, Vector2 delta)
        {
            currentObj = this.shopItem.GetCurrentObj();
            this.rot = currentObj.transform.localEulerAngles;
            this.rot.y += -delta.x * ShopBallMenu.speedX;
            currentObj.transform.localEulerAngles = this.rot;
        }

        public void onPress(GameObject go,bool isPress)
        {
            ShellManager.Instance.isBallPress = isPress;
        }
    }
}
