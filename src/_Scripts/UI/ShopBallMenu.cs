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
                var gameObject = GameObject.Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall((int)this.indexList[i]).resource)) as GameObject;
                gameObject.transform.parent = GameManager.Instance.shopRoot;
                gameObject.transform.localPosition = HelpUtil.defBallPos;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                BallRot ballRot = gameObject.AddComponent<BallRot>();
                gameObject.SetActive(false);
                gameObject.layer = HelpUtil.ballLayer;
                NGUITools.SetChildLayer(gameObject.transform, HelpUtil.ballLayer);
                var shadow = GameObject.Instantiate(Resources.Load("Misc/BallShadow")) as GameObject;
                shadow.transform.parent = gameObject.transform.parent;
                shadow.AddComponent<ShadowFollow>().target = gameObject.transform;
                ballRot.shadow = shadow;
                if(QualityManager.isShowFx())
                {
                    var fx = GameObject.Instantiate(Resources.Load(CsvUtils.GetBallFxName((int)this.indexList[i]))) as GameObject;
                    fx.transform.parent = gameObject.transform;
                    fx.transform.localPosition = Vector3.zero;
                    fx.transform.localScale = Vector3.one;
                }
                this.ballList.Add(gameObject);
            }

            GameObject gameObject1 = GameObject.Instantiate(Resources.Load("UI/Item/ShopItem")) as GameObject;
            gameObject1.transform.parent = mainController.transform;
            gameObject1.transform.localPosition = Vector3.zero;
            gameObject1.transform.localScale = Vector3.one;
            this.shopItem = gameObject1.GetComponent<ShopItem>();
            this.shopItem.Init(this.indexList, this.ballList);
            UIEventListener.Get(box).onDrag += this.onDrag;
            UIEventListener.Get(box).onPress += this.onPress;
        }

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
