/*
 * Drives one shop carousel for balls, characters or courts. Init stores item ids with their
 * matching objects and picks the inventory type from the parent menu. onEnter then orders the ids
 * with owned ones first and shows the selected item. The arrows slide the outgoing object out and
 * the incoming one in. Every change ends in UpdateInfo, which rebuilds buttons, lock, hint and red
 * points. Selecting, buying, ad rewards and the random ball unlock all go through
 * LocalDataManager, and during the random unlock isRandom keeps UpdateInfo idle.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using System;
using System.Collections;
using System.Collections.Generic;
using ThinkingAnalytics;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	/// <summary>
	/// Maps an item id to its position in the owned-first display order (currentIndex); an absent
	/// id gives 0, the first entry.
	/// </summary>
	private int GetCurrentIndex(int id)
	{
		for (int i = 0; i < this.currentIndex.Count; i++)
		{
			if (id == this.currentIndex[i])
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Maps an item id to its position in indexList, which is also its object's position in
	/// objList, as GetCurrentObj reads objList at that index; an absent id gives 0.
	/// </summary>
	private int GetInitIndex(int id)
	{
		for (int i = 0; i < this.indexList.Count; i++)
		{
			if (id == this.indexList[i])
			{
				return i;
			}
		}
		return 0;
	}

	public GameObject GetCurrentObj()
	{
		return this.objList[this.current1];
	}

	public int GetCurrentIndex()
	{
		return this.currentIndex[this.current0];
	}

	/// <summary>
	/// Must run before onEnter, which reads indexList, objList and type. The nearest parent
	/// ShopBallMenu gives Ball and ShopRoleMenu gives Role; any other menu, or none, gives Scene.
	/// </summary>
	public void Init(List<int> _indexList, List<GameObject> _objList)
	{
		this.indexList = _indexList;
		this.objList = _objList;
		this.shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();
		ShellMenu componentInParent = base.gameObject.GetComponentInParent<ShellMenu>();
		if (componentInParent is ShopBallMenu)
		{
			this.type = E_InventoryType.Ball;
			return;
		}
		if (componentInParent is ShopRoleMenu)
		{
			this.type = E_InventoryType.Role;
			return;
		}
		this.type = E_InventoryType.Scene;
	}

	public void onEnter()
	{
		this.isRandom = false;
		this.boxInBall.SetActive(false);
		this.currentIndex = new List<int>();
		// Owned ids go first, then locked ones, each group in indexList order. Example: indexList
		// [1,2,3,4] with 1 and 3 owned gives [1,3,2,4], and selecting 3 then gives current0 1 and
		// current1 2.
		for (int i = 0; i < this.indexList.Count; i++)
		{
			if (LocalDataManager.IsHaveInventory(this.type, this.indexList[i]))
			{
				this.currentIndex.Add(this.indexList[i]);
			}
		}
		for (int j = 0; j < this.indexList.Count; j++)
		{
			if (!LocalDataManager.IsHaveInventory(this.type, this.indexList[j]))
			{
				this.currentIndex.Add(this.indexList[j]);
			}
		}
		this.current0 = this.GetCurrentIndex(LocalDataManager.GetInventoryId(this.type));
		this.current1 = this.GetInitIndex(LocalDataManager.GetInventoryId(this.type));
		this.objList[this.current1].transform.localRotation = Quaternion.identity;
		// An owned court needs no object here, since BgManager shows it from UpdateInfo; a locked
		// court shows its object.
		if (this.type == E_InventoryType.Scene)
		{
			if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, this.currentIndex[this.current0]))
			{
				this.objList[this.current1].SetActive(true);
			}
			else if (Platform.GetVersion29() == 1)
			{
				this.sceneTex.gameObject.SetActive(false);
				GameCamera.Instance.CameraBehaviour.isShowModel = false;
			}
		}
		else if (this.type == E_InventoryType.Role)
		{
			this.objList[this.current1].SetActive(true);
			this.objList[this.current1].transform.localPosition = HelpUtil.defRolePos;
			if (this.objList[this.current1].GetComponent<SpringPosition>() != null)
			{
				this.objList[this.current1].GetComponent<SpringPosition>().enabled = false;
			}
			this.InitAnimator();
		}
		else if (this.type == E_InventoryType.Ball)
		{
			this.objList[this.current1].SetActive(true);
			this.objList[this.current1].transform.localPosition = HelpUtil.defBallPos;
			if (this.objList[this.current1].GetComponent<SpringPosition>() != null)
			{
				this.objList[this.current1].GetComponent<SpringPosition>().enabled = false;
			}
		}
		this.UpdateInfo();
		if (this.type == E_InventoryType.Role)
		{
			this.shadow.Show();
		}
	}

	/// <summary>
	/// standTime starts at 100, so for any wait under 100 seconds the idle clip plays on the next
	/// Update instead of after a full wait.
	/// </summary>
	private void InitAnimator()
	{
		this.standTime = 100f;
		this.standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);
		this.standNum = CsvUtils.GetRole(this.GetCurrentIndex()).standAct;
		this.animator = this.objList[this.current1].GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Shows the item the caller has already moved current1 to. After Left the object starts
	/// moveDis to the right and springs back to its default spot; after Right it starts on the
	/// left.
	/// </summary>
	private void ShowNow(bool isleft)
	{
		if (this.type == E_InventoryType.Scene)
		{
			if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, this.currentIndex[this.current0]))
			{
				// Locked-court progress is sceneProgress over the loop maximum, clamped to 0..1.
				// It counts only for the court stored in sceneNum; others show 0. Example: 30 of
				// 120 gives 0.25, shown as 25% with the gray cover filled 0.75.
				int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, 0);
				int sceneProgress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
				int progressMax = CsvUtils.GetProgressMax(LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0));
				float progress = (float)sceneProgress / progressMax;
				progress = Mathf.Clamp01(progress);
				if (this.currentIndex[this.current0] != sceneNum)
				{
					progress = 0f;
				}
				int percent = Mathf.FloorToInt(progress * 100f);
				if (Platform.GetVersion29() == 1)
				{
					this.objList[this.current1].SetActive(false);
					FakeManager.Instance.ShowScene(this.currentIndex[this.current0]);
					this.sceneTex.mainTexture = FakeManager.Instance.ModelTex;
					this.sceneTex.gameObject.SetActive(true);
					this.sceneSpriteProgress.fillAmount = progress;
					this.sceneLabelProgress.text = percent + "%";
					GameCamera.Instance.CameraBehaviour.isShowModel = true;
				}
				else
				{
					this.objList[this.current1].SetActive(true);
					this.objList[this.current1].transform.Find("Label").GetComponent<UILabel>().text = percent + "%";
					this.objList[this.current1].transform.Find("gray").GetComponent<UITexture>().fillAmount = 1f - progress;
				}
			}
			else if (Platform.GetVersion29() == 1)
			{
				this.sceneTex.gameObject.SetActive(false);
				GameCamera.Instance.CameraBehaviour.isShowModel = false;
			}
		}
		else if (this.type == E_InventoryType.Role)
		{
			this.objList[this.current1].SetActive(true);
			this.objList[this.current1].transform.localRotation = Quaternion.identity;
			this.movePos = HelpUtil.defRolePos;
			if (isleft)
			{
				this.movePos.x = this.moveDis;
			}
			else
			{
				this.movePos.x = -this.moveDis;
			}
			this.objList[this.current1].transform.localPosition = this.movePos;
			SpringPosition.Begin(this.objList[this.current1], HelpUtil.defRolePos, 10f);
			this.InitAnimator();
		}
		else if (this.type == E_InventoryType.Ball)
		{
			this.objList[this.current1].SetActive(true);
			this.objList[this.current1].transform.localRotation = Quaternion.identity;
			this.movePos = HelpUtil.defBallPos;
			if (isleft)
			{
				this.movePos.x = this.moveDis;
			}
			else
			{
				this.movePos.x = -this.moveDis;
			}
			this.objList[this.current1].transform.localPosition = this.movePos;
			SpringPosition.Begin(this.objList[this.current1], HelpUtil.defBallPos, 10f);
		}
		this.UpdateInfo();
	}

	/// <summary>
	/// Sends away the item still at current0, so it must run before current0 changes; current1 is
	/// recomputed first. Balls and characters spring to the side opposite the incoming start, and a
	/// court object is hidden.
	/// </summary>
	private void HideNow(bool isleft)
	{
		this.current1 = this.GetInitIndex(this.currentIndex[this.current0]);
		if (this.type == E_InventoryType.Role)
		{
			this.movePos = HelpUtil.defRolePos;
			if (isleft)
			{
				this.movePos.x = -this.moveDis;
			}
			else
			{
				this.movePos.x = this.moveDis;
			}
			SpringPosition.Begin(this.objList[this.current1], this.movePos, 10f);
			return;
		}
		if (this.type == E_InventoryType.Ball)
		{
			this.movePos = HelpUtil.defBallPos;
			if (isleft)
			{
				this.movePos.x = -this.moveDis;
			}
			else
			{
				this.movePos.x = this.moveDis;
			}
			SpringPosition.Begin(this.objList[this.current1], this.movePos, 1f);
			return;
		}
		if (this.type == E_InventoryType.Scene)
		{
			this.objList[this.current1].SetActive(false);
		}
	}

	/// <summary>
	/// Order matters: hide the outgoing item, step current0 back (wrapping to the last entry),
	/// refresh current1 for the new id, then show it.
	/// </summary>
	public void LeftAction()
	{
		AudioManager.Instance.PlaySound(SoundIds.Ui_click);
		this.HideNow(true);
		this.current0--;
		if (this.current0 < 0)
		{
			this.current0 = this.objList.Count - 1;
		}
		this.current1 = this.GetInitIndex(this.currentIndex[this.current0]);
		this.ShowNow(true);
	}

	public void RightAction()
	{
		AudioManager.Instance.PlaySound(SoundIds.Ui_click);
		this.HideNow(false);
		this.current0++;
		if (this.current0 == this.objList.Count)
		{
			this.current0 = 0;
		}
		this.current1 = this.GetInitIndex(this.currentIndex[this.current0]);
		this.ShowNow(false);
	}

	/// <summary>
	/// Locked items are ignored, so a selection stored here is always an owned id.
	/// </summary>
	public void SelectAction()
	{
		AudioManager.Instance.PlaySound(SoundIds.Ui_click);
		if (LocalDataManager.IsHaveInventory(this.type, this.currentIndex[this.current0]))
		{
			LocalDataManager.SetInventoryId(this.type, this.currentIndex[this.current0]);
			this.UpdateInfo();
		}
	}

	/// <summary>
	/// The panel refreshes whether or not the purchase succeeded; on success an owned court also
	/// hides its progress object.
	/// </summary>
	public void BuyAction()
	{
		AudioManager.Instance.PlaySound(SoundIds.Ui_click);
		bool flag = UnlockManager.Instance.Buy(this.type, this.currentIndex[this.current0]);
		this.UpdateInfo();
		if (flag)
		{
			if (this.type == E_InventoryType.Scene && LocalDataManager.IsHaveInventory(E_InventoryType.Scene, this.currentIndex[this.current0]))
			{
				this.objList[this.current1].SetActive(false);
			}
			this.newObj.SetActive(true);
		}
	}

	/// <summary>
	/// Turns every optional widget off, then turns back on only those matching the current item's
	/// owned, selected or locked state. Returns at once while isRandom is set, so the spinning
	/// carousel leaves the buttons as they were.
	/// </summary>
	private void UpdateInfo()
	{
		if (this.isRandom)
		{
			return;
		}
		if (this.type == E_InventoryType.Role)
		{
			this.shadow.Show();
		}
		this.root1.SetActive(true);
		this.newSelect.SetActive(false);
		this.newSleccted.SetActive(false);
		this.buttonRandom.SetActive(false);
		this.buttonRandomGray.SetActive(false);
		this.lockObj.SetActive(false);
		this.newLabelInfo.gameObject.SetActive(false);
		this.newSelectGray.SetActive(false);
		this.addMoneyWhite.SetActive(false);
		this.addMoneyGray.SetActive(false);
		if (this.type == E_InventoryType.Ball)
		{
			if (LocalDataManager.IsHaveInventory(this.type, this.currentIndex[this.current0]))
			{
				if (LocalDataManager.GetInventoryId(this.type) == this.currentIndex[this.current0])
				{
					this.newSleccted.SetActive(true);
				}
				else
				{
					this.newSelect.SetActive(true);
				}
			}
			else
			{
				this.lockObj.SetActive(true);
				this.newSelectGray.SetActive(true);
			}
			if (this.IsAllHaveBall())
			{
				this.buttonRandomGray.SetActive(true);
			}
			else
			{
				this.buttonRandom.SetActive(true);
			}
			this.UpdateADAction();
			// Fills the first two price labels, so labelUnlockPriceArry needs at least two
			// entries.
			for (int i = 0; i < 2; i++)
			{
				this.labelUnlockPriceArry[i].text = CsvUtils.GetRandomNum().ToString();
			}
		}
		else if (LocalDataManager.IsHaveInventory(this.type, this.currentIndex[this.current0]))
		{
			if (LocalDataManager.GetInventoryId(this.type) == this.currentIndex[this.current0])
			{
				this.newSleccted.SetActive(true);
			}
			else
			{
				this.newSelect.SetActive(true);
			}
		}
		else
		{
			this.lockObj.SetActive(true);
			// Locked courts always get one fixed hint; locked characters get one of two fixed
			// hints, chosen by whether videoUnlock is 0.
			if (this.type == E_InventoryType.Scene)
			{
				this.newLabelInfo.gameObject.SetActive(true);
				this.newLabelInfo.text = "玩游戏解锁";
			}
			else if (this.type == E_InventoryType.Role)
			{
				this.newLabelInfo.gameObject.SetActive(true);
				if (CsvUtils.GetRole(this.currentIndex[this.current0]).videoUnlock == 0)
				{
					this.newLabelInfo.text = "打开箱子解锁";
				}
				else
				{
					this.newLabelInfo.text = "玩游戏解锁";
				}
			}
		}
		if (this.type == E_InventoryType.Scene)
		{
			BgManager.Instance.Show(this.currentIndex[this.current0]);
		}
		this.UpdateRedPoint();
	}

	/// <summary>
	/// The new badge shows once for the current item, because its new flag is cleared at the same
	/// time. The left or right red point lights when any new item lies before or after current0 in
	/// display order.
	/// </summary>
	private void UpdateRedPoint()
	{
		if (LocalDataManager.IsNewInventory(this.type, this.currentIndex[this.current0]))
		{
			this.newObj.SetActive(true);
			LocalDataManager.RemoveNewInventory(this.type, this.currentIndex[this.current0]);
		}
		else
		{
			this.newObj.SetActive(false);
		}
		bool hasNewRight = false;
		bool hasNewLeft = false;
		for (int i = this.current0 + 1; i < this.currentIndex.Count; i++)
		{
			if (LocalDataManager.IsNewInventory(this.type, this.currentIndex[i]))
			{
				hasNewRight = true;
			}
		}
		for (int j = this.current0 - 1; j >= 0; j--)
		{
			if (LocalDataManager.IsNewInventory(this.type, this.currentIndex[j]))
			{
				hasNewLeft = true;
			}
		}
		this.redPointL.SetActive(hasNewLeft);
		this.redPointR.SetActive(hasNewRight);
		ShellManager.Instance.UpdateRedPoint();
	}

	/// <summary>
	/// Each time standTime passes the rolled wait, the character plays an idle clip and a new wait
	/// of 5 to 8 seconds is rolled. The clip name is MyAnimationName.Free plus standNum as two
	/// digits, so 3 becomes 03.
	/// </summary>
	private void Update()
	{
		if (this.type == E_InventoryType.Role)
		{
			this.standTime += Time.deltaTime;
			if (this.standTime > this.standTimeDis)
			{
				this.standTime = 0f;
				this.standTimeDis = UnityEngine.Random.Range(5f, 8f);
				this.animator.Play(MyAnimationName.Free + this.standNum.ToString("00"));
			}
		}
		this.UpdateAD();
	}

	/// <summary>
	/// The add-gems button is active in the Windows editor or when a video ad is ready; otherwise
	/// its gray version shows.
	/// </summary>
	private void UpdateADAction()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			this.addMoneyWhite.SetActive(true);
			this.addMoneyGray.SetActive(false);
			return;
		}
		if (Platform.IsVideoAdsReady())
		{
			this.addMoneyWhite.SetActive(true);
			this.addMoneyGray.SetActive(false);
			return;
		}
		this.addMoneyWhite.SetActive(false);
		this.addMoneyGray.SetActive(true);
	}

	/// <summary>
	/// Only the ball shop polls, once a second, matching UpdateInfo, which sets these buttons only
	/// for balls.
	/// </summary>
	private void UpdateAD()
	{
		if (this.type == E_InventoryType.Ball)
		{
			this.adTime += Time.deltaTime;
			if (this.adTime > 1f)
			{
				this.adTime = 0f;
				this.UpdateADAction();
			}
		}
	}

	public void NoBuyAction()
	{
		Platform.ToastShort("Not Enough Diamonds!");
	}

	public void onExit()
	{
		this.shadow.enabled = false;
	}

	/// <summary>
	/// Example: Win with 3 gives "win the match 3 times"; unknown types give an empty string.
	/// </summary>
	public string GetInfo(E_UnlockType unlockType, int num)
	{
		switch (unlockType)
		{
		case E_UnlockType.Steal:
			return "steal " + num.ToString() + " times";
		case E_UnlockType.Bump:
			return "bump " + num.ToString() + " times";
		case E_UnlockType.Score:
			return "slam dunk " + num + " times";
		case E_UnlockType.Win:
			return "win the match " + num + " times";
		case E_UnlockType.Exp:
			return "earn " + num + " stars";
		case E_UnlockType.Rank:
			return "rank " + num;
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// In the Windows editor the reward is granted at once; elsewhere nothing happens unless an ad
	/// is ready, and then AdDone runs as the ad callback.
	/// </summary>
	public void AddMoneyAction()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			this.AdDone();
			return;
		}
		if (Platform.IsVideoAdsReady())
		{
			Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds4, "show");
			Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
			Platform.ShowVideoAds(new Action(this.AdDone));
		}
	}

	/// <summary>
	/// Adds the diaCountAD reward to the stored gems, shows the reward dialog with stopUpdateMoney
	/// set, and records the gain as useOrGain 1 at place 4.
	/// </summary>
	private void AdDone()
	{
		Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds4, "success");
		Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
		int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
		int diaCountAD = GlobalCsv.Get().diaCountAD;
		ShellManager.Instance.stopUpdateMoney = true;
		ShellManager.Instance.ShowDialogGetMoney(diaCountAD);
		LocalDataManager.SetLocalData(LocalDataType.Money, money + diaCountAD);
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"useOrGain",
				1
			},
			{
				"gemNum",
				diaCountAD
			},
			{
				"gemPlace",
				4
			}
		};
		ThinkingAnalyticsAPI.Track("gem_use_or_gain", data, "");
	}

	private bool IsAllHaveBall()
	{
		for (int i = 0; i < this.indexList.Count; i++)
		{
			if (!LocalDataManager.IsHaveInventory(E_InventoryType.Ball, this.indexList[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// resetIndexList is rebuilt with every locked ball. The price is the unlockBall entry indexed
	/// by how many balls are owned: 10 balls with 3 locked reads unlockBall[7]. With too few gems
	/// only a toast shows and nothing is spent.
	/// </summary>
	public void UnlockAction()
	{
		Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "unlockRandom");
		int localData = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
		this.resetIndexList.Clear();
		for (int i = 0; i < this.indexList.Count; i++)
		{
			if (!LocalDataManager.IsHaveInventory(E_InventoryType.Ball, this.indexList[i]))
			{
				this.resetIndexList.Add(this.indexList[i]);
			}
		}
		int num = GlobalCsv.Get().unlockBall[this.indexList.Count - this.resetIndexList.Count];
		if (localData >= num)
		{
			LocalDataManager.SetLocalData(LocalDataType.Money, localData - num);
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"useOrGain",
					0
				},
				{
					"gemNum",
					num
				},
				{
					"gemPlace",
					1
				}
			};
			ThinkingAnalyticsAPI.Track("gem_use_or_gain", data, "");
			int rd = UnityEngine.Random.Range(0, this.resetIndexList.Count);
			base.StartCoroutine(this.RandomGet(rd));
			return;
		}
		Platform.ToastShort("Not Enough Money!");
	}

	/// <summary>
	/// The ball is granted and selected before any animation, so the outcome is fixed before the
	/// spin starts. The carousel then steps right every 0.3 seconds and stops the second time it
	/// lands on the won ball, which gives at least one full lap.
	/// </summary>
	private IEnumerator RandomGet(int rd)
	{
		this.isRandom = true;
		this.boxInBall.SetActive(true);
		LocalDataManager.SetInventoryId(E_InventoryType.Ball, this.resetIndexList[rd]);
		LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, this.resetIndexList[rd], true);
		int aimNum = this.GetInitIndex(this.resetIndexList[rd]);
		bool isSec = false;
		for (;;)
		{
			this.RightAction();
			if (this.current1 == aimNum)
			{
				if (isSec)
				{
					break;
				}
				isSec = true;
			}
			yield return new WaitForSeconds(0.3f);
		}
		ShellManager.Instance.StartUnlock(E_InventoryType.Ball);
		this.isRandom = false;
		this.boxInBall.SetActive(false);
		this.UpdateInfo();
		yield break;
	}

	/// <summary>
	/// Side offset, in local units, where sliding items start or end.
	/// </summary>
	private int moveDis = 60;

	/// <summary>
	/// Set only by Init, from the parent menu.
	/// </summary>
	[NonSerialized]
	private E_InventoryType type;

	public GameObject left;

	public GameObject right;

	public UILabel labelInfo;

	public UILabel labelNum;

	public UILabel labelPrice;

	public UILabel labelPrice1;

	public UISprite progress;

	public GameObject selectObj;

	public GameObject selectedObj;

	public GameObject buyObj;

	public GameObject unBuyObj;

	public GameObject infoObj;

	public GameObject newObj;

	public GameObject redPointL;

	public GameObject redPointR;

	public GameObject lockObj;

	public UITexture sceneTex;

	public UISprite sceneSpriteProgress;

	public UILabel sceneLabelProgress;

	private List<int> indexList;

	private List<GameObject> objList;

	/// <summary>
	/// Item ids in display order, owned first, rebuilt by every onEnter.
	/// </summary>
	private List<int> currentIndex;

	private List<int> resetIndexList = new List<int>();

	/// <summary>
	/// Position of the shown item in currentIndex; the arrows step this value.
	/// </summary>
	private int current0;

	/// <summary>
	/// Position of the same item in indexList and objList, kept in step with current0 through
	/// GetInitIndex.
	/// </summary>
	private int current1;

	private CharacterShadowTest shadow;

	public GameObject newSelect;

	public GameObject newSleccted;

	public GameObject newSelectGray;

	public GameObject addMoneyWhite;

	public GameObject addMoneyGray;

	public GameObject buttonRandom;

	public GameObject buttonRandomGray;

	public UILabel newLabelInfo;

	public GameObject root0;

	public GameObject root1;

	public UILabel[] labelUnlockPriceArry;

	public GameObject boxInBall;

	private Animator animator;

	private Vector3 movePos;

	private float checkTime;

	public float standTime;

	public float standTimeDis;

	public int standNum;

	private float adTime;

	/// <summary>
	/// True while RandomGet spins the carousel; UpdateInfo does nothing then.
	/// </summary>
	[NonSerialized]
	public bool isRandom;
}
