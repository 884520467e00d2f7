/*
 * Chest-pick screen after a league match: nine cards in a 3x3 grid, three picks at first, and each
 * completed video ad adds three more, up to nine. Set builds the reward arrays and cards.
 * CardShow, called once per pick, advances showNum and calls UpdateDown, which shows either the
 * remaining-pick prompt or the ad and continue buttons. On the first two visits (CardShow counter
 * 1 and 2), isSp makes picks reveal rewards in array order, and the top reward is placed so it
 * comes within the first three picks or only after an ad. Closing returns to progress after a win
 * or fades to the start menu after a loss.
 */
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogOpenCard : UIDialog
    {
        /// <summary>
        /// 金钱文本显示
        /// </summary>
        public UILabel labelMoney;

        public UISprite roleTex;

        public UILabel labelCardMoney;
        /// <summary>
        /// 卡牌载入父节点
        /// </summary>
        public Transform cardRoot;

        /// <summary>
        /// 广告按钮
        /// </summary>
        public GameObject buttonAd;

        /// <summary>
        /// 继续
        /// </summary>
        public GameObject buttonContinue;

        public GameObject chooseObj;

        public UILabel labelChoose;

        public GameObject[] cardArry;

        public UILabel labelContinue;

        public UILabel labelInfo;

        /// <summary>
        /// 牌预制体
        /// </summary>
        private GameObject prefab;

        /// <summary>
        /// 奖励类型
        /// </summary>
        private int[] rewardType;

        /// <summary>
        /// 奖励数值/角色id
        /// </summary>
        private int[] rewardNum;

        /// <summary>
        /// 翻牌数量
        /// </summary>
        [System.NonSerialized]
        private int showNum;

        /// <summary>
        /// 总翻牌数量
        /// </summary>
        private int showAllNum;

        /// <summary>
        /// 是否检测累加
        /// </summary>
        private bool isAddOpen;

        private bool isSp;

        private CardItem[] itemArry;

        private bool _isWin;

        /// <summary>
        /// Spawned cards, kept so ReturnMenu can hide them.
        /// </summary>
        private GameObject[] boxArry;
        public UISprite spriteMoney;

        /// <summary>
        /// Refreshes the controls from the picks left (showAllNum - showNum). With none left, the
        /// ad button is offered unless all nine are open or, outside the Windows editor, no video
        /// is ready; continue moves high when it is the only button. With picks left, the prompt
        /// shows the count and the first that many of the three cardArry markers.
        /// </summary>
        private void UpdateDown()
        {
            int deltaNum = showAllNum - showNum;
            if (deltaNum == 0)
            {
                chooseObj.SetActive(false);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    if (showAllNum == 9)
                    {
                        buttonAd.SetActive(false);
                        labelContinue.text = "继续";
                        SetContine(true);
                    }
                    else
                    {
                        buttonAd.SetActive(true);
                        ShowContinue();
                    }
                }
                else
                {
                    if (Platform.IsVideoAdsReady())
                    {
                        if (showAllNum == 9)
                        {
                            buttonAd.SetActive(false);
                            labelContinue.text = "继续";
                            SetContine(true);
                        }
                        else
                        {
                            buttonAd.SetActive(true);
                            ShowContinue();
                        }
                    }
                    else
                    {
                        buttonAd.SetActive(false);
                        labelContinue.text = "继续";
                        SetContine(true);
                    }
                }
            }
            else
            {
                labelChoose.text = "选择 " + deltaNum + " 个宝箱";
                chooseObj.SetActive(true);
                buttonAd.SetActive(false);
                buttonContinue.SetActive(false);
                for (int i = 0; i < 3; i++)
                {
                    if (i < deltaNum)
                    {
                        cardArry[i].SetActive(true);
                    }
                    else
                    {
                        cardArry[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Places continue in its lower slot, under the ad button, only once the pick prompt is
        /// hidden.
        /// </summary>
        public void ShowContinue()
        {
            if (!chooseObj.activeSelf)
            {
                SetContine(false);
            }
        }

        /// <summary>
        /// 翻牌显示点击任意位置
        /// </summary>
        public void CardShow(int index)
        {
            // On special visits the clicked card is re-dealt with the reward at position showNum,
            // so the n-th pick always reveals entry n-1 whichever card is clicked.
            if (isSp)
            {
                itemArry[index].ReSet(rewardType[showNum], rewardNum[showNum]);
            }
            showNum++;
            // Stored CardNum drops by one per pick but never below zero; the CardShow visit
            // counter rises only once per dialog.
            int cardNum = LocalDataManager.GetLocalData(LocalDataType.CardNum, 0);
            if (cardNum > 0)
            {
                LocalDataManager.SetLocalData(LocalDataType.CardNum, cardNum - 1);
            }

            if (!isAddOpen)
            {
                isAddOpen = true;
                int cardShowCount = LocalDataManager.GetLocalData(LocalDataType.CardShow, 1);
                LocalDataManager.SetLocalData(LocalDataType.CardShow, cardShowCount + 1);
            }
            UpdateDown();
        }

        /// <summary>
        /// 是否还可展示
        /// </summary>
        public bool CanShow()
        {
            return showNum < showAllNum;
        }

        /// <summary>
        /// 控制器接入
        /// </summary>
        public void Set(bool isWin)
        {
            // Positions 0-5 get diaChest[0], 6-7 get diaChest[1] and 8 gets diaChest[2], all of
            // type 0. If the role for the current visit count exists and is not owned, position 8
            // becomes that role (type 1) and the preview shows its icon instead of an amount.
            _isWin = isWin;
            showAllNum = 3;
            var allMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            var moneyNum = GameManager.Instance.leagueRewardNum;
            // Shows stored Money minus the league reward just earned.
            allMoney -= moneyNum;
            labelMoney.text = allMoney.ToString();
            prefab = Resources.Load("UI/Item/cardItem") as GameObject;
            rewardType = new int[9];
            rewardNum = new int[9];
            itemArry = new CardItem[9];

            for (int i = 0; i < 9; i++)
            {
                rewardType[i] = 0;
            }

            for (int i = 0; i < 9; i++)
            {
                if (i < 6)
                {
                    rewardNum[i] = _Scripts.CsvDataUtil.GlobalCsv.Get().diaChest[0];
                }
                else if (i < 8)
                {
                    rewardNum[i] = _Scripts.CsvDataUtil.GlobalCsv.Get().diaChest[1];
                }
                else
                {
                    rewardNum[i] = _Scripts.CsvDataUtil.GlobalCsv.Get().diaChest[2];
                }
            }

            int role = _Scripts.CsvDataUtil.CsvUtils.GetRoleByCardShow(LocalDataManager.GetLocalData(LocalDataType.CardShow, 1));

            if (role == -1 || LocalDataManager.IsHaveInventory(E_InventoryType.Role, role))
            {
                labelCardMoney.text = _Scripts.CsvDataUtil.GlobalCsv.Get().diaChest[2].ToString();
                labelCardMoney.transform.parent.gameObject.SetActive(true);
                roleTex.gameObject.SetActive(false);
            }
            else
            {
                rewardType[8] = 1;
                rewardNum[8] = role;
                roleTex.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(role);
                roleTex.gameObject.SetActive(true);
                labelCardMoney.transform.parent.gameObject.SetActive(false);
            }

            int thisShowNum = LocalDataManager.GetLocalData(LocalDataType.CardShow, 1);
            // First visit: the top prize is swapped into positions 0-2, so with isSp ordering it
            // appears within the initial three picks. Second visit: it goes into 3-8, reached only
            // after an ad adds picks. RandomArry then shuffles everything else and leaves keyNum
            // in place.
            if (thisShowNum <= 2)
            {
                isSp = true;
                int keyNum = -1;
                switch (thisShowNum)
                {
                    case 1:
                        keyNum = Random.Range(0, 3);
                        Swap(keyNum, 8);
                        break;
                    case 2:
                        keyNum = Random.Range(3, 9);
                        Swap(keyNum, 8);
                        break;
                }
                RandomArry(keyNum);
            }
            else
            {
                RandomArry();
            }

            // Card i sits at column i % 3 and row i / 3, so i = 0 lands at (-210, -244) and i = 4
            // at (0, -40).
            int deltaX = 210;
            int deltaY = 204;
            int offsetY = -40;

            boxArry = new GameObject[9];

            for (int i = 0; i < 9; i++)
            {
                var card = Instantiate(prefab);
                boxArry[i] = card;
                card.transform.parent = cardRoot;
                int xIndex = i % 3;
                int yIndex = i / 3;
                card.transform.localPosition = new Vector3((xIndex - 1) * deltaX, (yIndex - 1) * deltaY + offsetY, 0);
                card.transform.localScale = Vector3.one;
                itemArry[i] = card.GetComponent<CardItem>();
                itemArry[i].Set(rewardType[i], rewardNum[i], i);
            }
        }

        private void Swap(int a, int b)
        {
            int lastType = rewardType[a];
            rewardType[a] = rewardType[b];
            rewardType[b] = lastType;

            int lastNum = rewardNum[a];
            rewardNum[a] = rewardNum[b];
            rewardNum[b] = lastNum;
        }

        /// <summary>
        /// Twenty random pair swaps over the nine rewards. Any swap touching keyNum is skipped, so
        /// with the default -1 every pair may swap.
        /// </summary>
        private void RandomArry(int keyNum = -1)
        {
            for (int i = 0; i < 20; i++)
            {
                int first = Random.Range(0, 9);
                int second = Random.Range(0, 9);
                if (first != keyNum && second != keyNum)
                {
                    Swap(first, second);
                }
            }
        }

        /// <summary>
        /// In the Windows editor the reward is granted without a video. On a device with no video
        /// ready, the ad button is removed and continue is raised instead.
        /// </summary>
        public void AdAction()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                AdDone();
                 
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds5, "show");
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");

                    Platform.ShowVideoAds(AdDone);
                }
                else
                {
                    buttonAd.SetActive(false);
                    labelContinue.text = "继续";
                    SetContine(true);
                }
            }
        }

        /// <summary>
        /// isHigh puts continue at y = -440 when it stands alone, otherwise at -505 below the ad
        /// button.
        /// </summary>
        public void SetContine(bool isHigh)
        {
            if (isHigh)
            {
                buttonContinue.transform.localPosition = new Vector3(0, -440, 0);
               
            }
            else
            {
                buttonContinue.transform.localPosition = new Vector3(0, -505, 0);
            }
            buttonContinue.SetActive(true);
        }

        /// <summary>
        /// Each completed ad adds three picks, and UpdateDown re-shows the pick prompt. Once
        /// showAllNum reaches 9, the ad button is not offered again.
        /// </summary>
        private void AdDone()
        {
            buttonAd.SetActive(false);
            SetContine(true);

            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds5, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            showAllNum += 3;
            UpdateDown();
        }

        public override void CloseAction()
        {
            if (_isWin)
            {
                ShellManager.Instance.ShowProgress();
                Close();
            }
            else
            {
                ReturnMenu();
            }
        }

        /// <summary>
        /// Hides every card before the delayed fade to FinalBack.
        /// </summary>
        public void ReturnMenu()
        {
            for (int i = 0; i < 9; i++)
            {
                boxArry[i].SetActive(false);
            }
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            ShellManager.Instance.PlayBlackDelayNew(FinalBack, 0);
        }



        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }

        /// <summary>
        /// Passes the coin effect to ShellManager, with labelMoney and spriteMoney as its targets.
        /// </summary>
        public void ShowCoin(int moneyNum, int id, Transform ts)
        {
            ShellManager.Instance.ShowCoin(ts, moneyNum, id, labelMoney, spriteMoney, false);
        }
    }
}
