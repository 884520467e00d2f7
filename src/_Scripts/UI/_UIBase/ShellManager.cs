/*
 * Acts as the scene's UI hub: a singleton that builds one instance per menu and header type at
 * Start, switches between them, spawns popup dialogs under a child named "popup", and animates
 * coin rewards flying into a counter. Awake registers the instance and clears the back-key stack.
 * Start runs Init, which fills menuMap and headerMap, and from then on SetActiveMenu goes through
 * showActiveMenu to leave the old menu and headers and enter the new ones. Each Show... dialog
 * method instantiates a Resources prefab, reparents it with InitPopupObj, then calls Set and Show
 * on its component. Update polls the back key, refreshes the level label and drains the coin queue
 * that ShowCoin fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
	public class ShellManager : MonoBehaviour
	{
		/// <summary>
		/// Instance is overwritten on every Awake, so if a second ShellManager wakes up it replaces
		/// the first as the global entry point. popupsRoot stays null if no direct child is named
		/// "popup", and every dialog method then parents to null.
		/// </summary>
		protected virtual void Awake()
		{
			ShellManager.Instance = this;
			this.popupsRoot = base.transform.Find("popup");
			BackKeyManager.Instance.PopAllFromStack();
		}

		/// <summary>
		/// Assigning transform.parent keeps the world position, so the local position, rotation and
		/// scale are reset afterwards. This makes a freshly instantiated prefab sit exactly at the
		/// origin of its new parent.
		/// </summary>
		protected void InitPopupObj(GameObject obj, Transform ts)
		{
			obj.transform.parent = ts;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Init runs here rather than in Awake so that it comes after Awake has set Instance. Until
		/// Start has run, menuMap is null, and SetActiveMenu or BackPressed would fail.
		/// </summary>
		private void Start()
		{
			this.Init();
		}

		/// <summary>
		/// Adds a one-second ad overlay before the transition that PlayBlackDelay starts; the
		/// callback is only handed to tran after the overlay hides.
		/// </summary>
		public void PlayBlackDelayNew(Action action, int index = 1)
		{
			 StartCoroutine(this.StartShowAdAnim(action, index));
		}

		/// <summary>
		/// WaitForSeconds uses scaled time, so a zero timeScale keeps adObj visible and delays the
		/// transition indefinitely.
		/// </summary>
		private IEnumerator StartShowAdAnim(Action action, int index)
		{
			this.adObj.SetActive(true);
			yield return new WaitForSeconds(1f);
			this.adObj.SetActive(false);
			this.PlayBlackDelay(action, index);
			yield break;
		}

		/// <summary>
		/// PlayBlackDelay and PlayBlack differ only in the flag passed to InitAnima. Both store the
		/// callback on the shared tran, so a second call before the first transition finishes
		/// replaces the pending doneAction.
		/// </summary>
		public void PlayBlackDelay(Action action, int index = 1)
		{
			this.tran.doneAction = action;
			this.tran.InitAnima(true, index);
		}

		public void PlayBlack(Action action, int index = 1)
		{
			this.tran.doneAction = action;
			this.tran.InitAnima(false, index);
		}

		/// <summary>
		/// Runs every frame, so the level label is rebuilt each frame and the coin counter
		/// animation advances in step with unscaled frame time.
		/// </summary>
		private void Update()
		{
			if (BackKeyManager.Instance != null)
			{
				BackKeyManager.Instance.CheckBackKey();
			}
			this.labelLevel.text = "Lv." + GameManager.Instance.modeManager.GetLevel();
			// An editor-only shortcut: pressing A in the Windows editor opens the open-card dialog
			// as a win.
			if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.A))
			{
				this.ShowDialogOpenCard(true);
			}
			this.UpdateMoney();
		}

		/// <summary>
		/// Debounces clicks. A click is accepted if none has been recorded yet (lastClickTime is
		/// -1), if MinumumClickDelay has passed, or if it hits the same non-null collider as the
		/// last accepted click. For example, with a last click at 10.0 s and a delay of 0.2, a
		/// different collider at 10.1 s is rejected, while the same collider at 10.1 s or any
		/// collider at 10.2 s is accepted.
		/// </summary>
		public bool ProposeClick(Collider collider)
		{
			bool result = false;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			if (this.lastClickTime == -1f || this.lastClickTime + this.MinumumClickDelay <= realtimeSinceStartup || (collider == this.lastClickCollider && collider != null))
			{
				result = true;
				this.lastClickTime = realtimeSinceStartup;
				this.lastClickCollider = collider;
			}
			else
			{
				Debug.Log("This click was too fast, skipping...");
			}
			return result;
		}

		/// <summary>
		/// Same debounce with a caller-chosen delay. It clears lastClickCollider, so the next
		/// collider-based call cannot use the same-collider exemption.
		/// </summary>
		public bool ProposeClick(float time)
		{
			bool result = false;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			if (this.lastClickTime == -1f || this.lastClickTime + time <= realtimeSinceStartup)
			{
				result = true;
				this.lastClickTime = realtimeSinceStartup;
				this.lastClickCollider = null;
			}
			else
			{
				Debug.Log("This click was too fast, skipping...");
			}
			return result;
		}

		/// <summary>
		/// Every dialog method below follows this pattern: load the prefab by path, instantiate it
		/// under popupsRoot, then configure it with Set before Show. If the prefab lacks the
		/// expected component, the object is still created but left unconfigured and never shown.
		/// </summary>
		public void ShowDialogOpenBoxNew(int id, int progress, int maxNum)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogOpenBoxNew"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogOpenBoxNew component = dialogObj.GetComponent<DialogOpenBoxNew>();
			if (component != null)
			{
				component.Set(id, progress, maxNum);
				component.Show();
			}
		}

		public void ShowDialogOpenBox(int id)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogOpenBox"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogOpenBox component = dialogObj.GetComponent<DialogOpenBox>();
			if (component != null)
			{
				component.Set(id);
				component.Show();
			}
		}

		public void ShowDialogResultProgress()
		{
			Debug.Log("游戏结束");
			GameObject dialogObj;
			// Both prefabs are expected to carry a DialogResultProgress component; only the prefab
			// path depends on Platform.GetVersion29().
			if (Platform.GetVersion29() == 0)
			{
				dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogResultProgress"));
			}
			else
			{
				dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogResultProgressNew"));
			}
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogResultProgress component = dialogObj.GetComponent<DialogResultProgress>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogResultEasy(Action action, bool isWin, int sc0, int sc1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogResultEasy"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogResultEasy component = dialogObj.GetComponent<DialogResultEasy>();
			if (component != null)
			{
				component.Set(action, isWin, sc0, sc1);
				component.Show();
			}
		}

		public void ShowDialogOpenCard(bool isWin = true)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogOpenCard"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogOpenCard component = dialogObj.GetComponent<DialogOpenCard>();
			if (component != null)
			{
				component.Set(isWin);
				component.Show();
			}
		}

		public void ShowDialogAdRewardNew(int id, int type)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogAdRewardNew"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogAdRewardNew component = dialogObj.GetComponent<DialogAdRewardNew>();
			if (component != null)
			{
				component.Set(id, type);
				component.Show();
			}
		}

		public void ShowDialogCountry()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogCountry"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogCountry component = dialogObj.GetComponent<DialogCountry>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogAdReward(int id, int type = 0)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogAdReward"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogAdReward component = dialogObj.GetComponent<DialogAdReward>();
			if (component != null)
			{
				component.Set(id, type);
				component.Show();
			}
		}

		public void ShowDialogRankReward(int oldLevel, int newLevel, int rankNum, int rewardNum)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRankReward"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRankReward component = dialogObj.GetComponent<DialogRankReward>();
			if (component != null)
			{
				component.Set(oldLevel, newLevel, rankNum, rewardNum);
				component.Show();
			}
		}

		public void ShowDialogRankRewardNew(bool isDay, int level, int rewardNum)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRankRewardNew"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRankRewardNew component = dialogObj.GetComponent<DialogRankRewardNew>();
			if (component != null)
			{
				component.Set(isDay, level, rewardNum);
				component.Show();
			}
		}

		public void ShowDialogInfo1()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogInfo1"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogInfo1 component = dialogObj.GetComponent<DialogInfo1>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogTimeWay(Action action)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogTimeWay"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogTimeWay component = dialogObj.GetComponent<DialogTimeWay>();
			if (component != null)
			{
				component.Set(action);
				component.Show();
			}
		}

		public void ShowDialogInfo()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogInfo"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogInfo component = dialogObj.GetComponent<DialogInfo>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogGetMoney(int num = -1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogGetMoney"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogGetMoney component = dialogObj.GetComponent<DialogGetMoney>();
			if (component != null)
			{
				component.Set(num);
				component.Show();
			}
		}

		public void ShowDialogScoreInGame(Action action, int sc0, int sc1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogScoreInGame"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogScoreInGame component = dialogObj.GetComponent<DialogScoreInGame>();
			if (component != null)
			{
				component.Set(action, sc0, sc1);
				component.Show();
			}
		}

		public void ShowDialogTimeMode(Action action, bool isWin, int _score0, int _score1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogTimeMode"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogTimeMode component = dialogObj.GetComponent<DialogTimeMode>();
			if (component != null)
			{
				component.Set(action, isWin, _score0, _score1);
				component.Show();
			}
		}

		/// <summary>
		/// Replays a league result from state stored on this manager (showAction, isWin, score0,
		/// score1) rather than from parameters. When both scores are -1, no dialog opens: it only
		/// refreshes the money and league-exp labels of the existing leagueMode panel from local
		/// data. Otherwise rewardNum is added to GameManager.leagueMoney before the dialog is
		/// shown.
		/// </summary>
		public void ShowDialogLeagueMode(int rewardNum)
		{
			this.isShowLeagueMode = false;
			if (this.score0 == -1 && this.score1 == -1)
			{
				if (this.leagueMode != null)
				{
					this.leagueMode.labelMoeny.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
					this.leagueMode.labelStar.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();
				}
				return;
			}
			GameManager.Instance.leagueMoney += rewardNum;
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogLeagueMode"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogLeagueMode component = dialogObj.GetComponent<DialogLeagueMode>();
			if (component != null)
			{
				component.Set(this.showAction, this.isWin, this.score0, this.score1);
				component.Show();
			}
		}

		public void ShowDialogLeagueMode(Action action, bool isWin, int _score0, int _score1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogLeagueMode"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogLeagueMode component = dialogObj.GetComponent<DialogLeagueMode>();
			if (component != null)
			{
				component.Set(action, isWin, _score0, _score1);
				component.Show();
			}
		}

		public void ShowDialogResult(bool isWin)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogResult"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogResult component = dialogObj.GetComponent<DialogResult>();
			if (component != null)
			{
				component.Set(isWin);
				component.Show();
			}
		}

		public void ShowDialogScore(bool isWin, bool isFinal, Action action, int score0, int score1, bool isDrawMode = false)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogScore"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogScore component = dialogObj.GetComponent<DialogScore>();
			if (component != null)
			{
				component.Set(isWin, isFinal, action, score0, score1, isDrawMode);
				component.Show();
			}
		}

		public void ShowDialogScore1(bool isWin, Action action, int score0, int score1, bool isDrawMode = false)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogScore1"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogScore1 component = dialogObj.GetComponent<DialogScore1>();
			if (component != null)
			{
				component.Set(isWin, action, score0, score1, isDrawMode);
				component.Show();
			}
		}

		/// <summary>
		/// Exit, Rate and QuitGame all reuse the DialogQuery component from different prefabs; the
		/// E_QuertyType value tells it which behaviour to take.
		/// </summary>
		public void ShowDialogExit()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogExit"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogQuery component = dialogObj.GetComponent<DialogQuery>();
			if (component != null)
			{
				component.Set(E_QuertyType.Exit);
				component.Show();
			}
		}

		public void ShowDialogRate()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRate"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogQuery component = dialogObj.GetComponent<DialogQuery>();
			if (component != null)
			{
				component.Set(E_QuertyType.Rate);
				component.Show();
			}
		}

		public void ShowDialogQuitGame(Action action)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogQuitGame"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogQuery component = dialogObj.GetComponent<DialogQuery>();
			if (component != null)
			{
				component.Set(E_QuertyType.QuitGame, action);
				component.Show();
			}
		}

		public void ShowDialogRematch(Action action, Action rty, Action res)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRematch"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRematch component = dialogObj.GetComponent<DialogRematch>();
			if (component != null)
			{
				component.Set(action, rty, res);
				component.Show();
			}
		}

		public void ShowDialogFiveGame(int id, Action retryAction, Action resetAction, int maxWinNum)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogFiveGame"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogFiveGame component = dialogObj.GetComponent<DialogFiveGame>();
			if (component != null)
			{
				component.Set(id, retryAction, resetAction, maxWinNum);
				component.Show();
			}
		}

		public void ShowDialogQuery()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogQuery"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogQuery component = dialogObj.GetComponent<DialogQuery>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogRank()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRank"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRank component = dialogObj.GetComponent<DialogRank>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogSetting()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogSetting"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogSetting component = dialogObj.GetComponent<DialogSetting>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		public void ShowDialogRankShow(Action action, bool isWin, int _score0, int _score1)
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRankShowNew"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRankShowNew component = dialogObj.GetComponent<DialogRankShowNew>();
			if (component != null)
			{
				component.Set(action, isWin, _score0, _score1);
				component.Show();
			}
		}

		public void ShowDialogRankLeague()
		{
			GameObject dialogObj = (GameObject)Instantiate(Resources.Load("UI/Dialog/DialogRankLeagueNewNew"));
			this.InitPopupObj(dialogObj, this.popupsRoot);
			DialogRankLeagueNewNew component = dialogObj.GetComponent<DialogRankLeagueNewNew>();
			if (component != null)
			{
				component.Set();
				component.Show();
			}
		}

		/// <summary>
		/// The prefab path is the enum member's name, so every E_MenuType below Max needs a prefab
		/// of the same name under UI/Menu. The instance is renamed to that name and parented to
		/// this object, not to popupsRoot.
		/// </summary>
		private ShellMenu GenMenu(int index)
		{
			string menuName = ((E_MenuType)index).ToString();
			GameObject menuObj = Instantiate(Resources.Load("UI/Menu/" + menuName)) as GameObject;
			this.InitPopupObj(menuObj, base.transform);
			menuObj.name = ((E_MenuType)index).ToString();
			return menuObj.GetComponent<ShellMenu>();
		}

		/// <summary>
		/// Like GenMenu, but headers load from UI/Header and keep the instantiated object name.
		/// </summary>
		private ShellHeader GenHeader(int index)
		{
			string headerName = ((E_HeaderType)index).ToString();
			GameObject headerObj = Instantiate(Resources.Load("UI/Header/" + headerName)) as GameObject;
			this.InitPopupObj(headerObj, base.transform);
			return headerObj.GetComponent<ShellHeader>();
		}

		/// <summary>
		/// Headers start at index 1, so index 0 gets no header instance, and any headerType or
		/// subHeaderType a menu uses must be one of the types in 1..Max-1, or the dictionary
		/// lookups below throw. Menus are built for every index from 0, including TopMenu, which
		/// showActiveMenu later toggles.
		/// </summary>
		private void Init()
		{
			this.menuMap = new Dictionary<E_MenuType, ShellMenu>();
			this.headerMap = new Dictionary<E_HeaderType, ShellHeader>();
			for (int i = 1; i < (int)E_HeaderType.Max; i++)
			{
				this.headerMap.Add((E_HeaderType)i, this.GenHeader(i));
			}
			for (int i = 0; i < (int)E_MenuType.Max; i++)
			{
				ShellMenu shellMenu = this.GenMenu(i);
				this.menuMap.Add((E_MenuType)i, shellMenu);
				if (shellMenu.headerType != E_HeaderType.None)
				{
					shellMenu.header = this.headerMap[shellMenu.headerType];
				}
				if (shellMenu.subHeaderType != E_HeaderType.None)
				{
					shellMenu.subHeader = this.headerMap[shellMenu.subHeaderType];
				}
			}
			// Activating StartMenu here goes through the same version check as any other call, so
			// it may open StartNewMenu instead. The dunk subscription makes StartDunk hide the
			// in-game menu when a dunk begins.
			this.SetActiveMenu(E_MenuType.StartMenu);
			GameManager.Instance.OnEnterDunkAction += this.StartDunk;
		}

		/// <summary>
		/// Menu navigation shares the click debounce; passing null means only the time rule can
		/// accept the click.
		/// </summary>
		public void MenuPassed(E_MenuType type)
		{
			if (this.ProposeClick(null))
			{
				this.SetActiveMenu(type);
			}
		}

		/// <summary>
		/// When Platform.GetVersion30() is non-zero, a request for StartMenu is redirected to
		/// StartNewMenu, and all other types pass through unchanged. menuMap holds every type below
		/// Max, so the lookup only fails for out-of-range values.
		/// </summary>
		public void SetActiveMenu(E_MenuType type)
		{
			if (Platform.GetVersion30() == 0)
			{
				ShellMenu shellMenu = this.menuMap[type];
				if (shellMenu != null)
				{
					this.showActiveMenu(shellMenu);
				}
			}
			else
			{
				if (type == E_MenuType.StartMenu)
				{
					type = E_MenuType.StartNewMenu;
				}
				ShellMenu shellMenu = this.menuMap[type];
				if (shellMenu != null)
				{
					this.showActiveMenu(shellMenu);
				}
			}
		}

		/// <summary>
		/// activeMenu is updated before the transitions run, so any code triggered by OnEnter or
		/// OnExit already sees the new menu. Headers are resolved from each menu's header types
		/// rather than its stored header fields. After the swap, TopMenu is exited while a GameMenu
		/// is active and entered for every other menu.
		/// </summary>
		private void showActiveMenu(ShellMenu curMenu)
		{
			ShellMenu preMenu = this.activeMenu;
			this.activeMenu = curMenu;
			ShellHeader preHeader = (preMenu != null && preMenu.headerType != E_HeaderType.None) ? this.headerMap[preMenu.headerType] : null;
			ShellHeader preSubHeader = (preMenu != null && preMenu.subHeaderType != E_HeaderType.None) ? this.headerMap[preMenu.subHeaderType] : null;
			ShellHeader header = (curMenu.headerType != E_HeaderType.None) ? this.headerMap[curMenu.headerType] : null;
			ShellHeader subHeader = (curMenu.subHeaderType != E_HeaderType.None) ? this.headerMap[curMenu.subHeaderType] : null;
			this.showMenu(preMenu, curMenu);
			this.showHeader(preHeader, header, curMenu.headerIndex);
			this.showHeader(preSubHeader, subHeader, curMenu.subHeaderIndex);
			if (curMenu is GameMenu)
			{
				this.menuMap[E_MenuType.TopMenu].OnExit();
				return;
			}
			this.menuMap[E_MenuType.TopMenu].OnEnter();
		}

		/// <summary>
		/// Re-selecting the active menu calls OnEnter again without an OnExit, which lets it
		/// refresh in place. A switch calls OnExit on the old menu before OnEnter on the new one.
		/// </summary>
		private void showMenu(ShellMenu preMenu, ShellMenu curMenu)
		{
			if (curMenu != preMenu)
			{
				if (preMenu != null)
				{
					preMenu.OnExit();
				}
				if (curMenu != null)
				{
					curMenu.OnEnter();
					return;
				}
			}
			else
			{
				curMenu.OnEnter();
			}
		}

		/// <summary>
		/// A header shared by the old and new menu is neither exited nor re-entered, but its tab
		/// index is still updated to match the new menu.
		/// </summary>
		private void showHeader(ShellHeader preHeader, ShellHeader curHeader, int index)
		{
			if (preHeader != curHeader)
			{
				if (preHeader != null)
				{
					preHeader.OnExit();
				}
				if (curHeader != null)
				{
					curHeader.OnEnter();
				}
			}
			if (curHeader != null)
			{
				curHeader.SetActiveTabIndex(index);
			}
		}

		/// <summary>
		/// Back does nothing during gameplay. On either start menu it opens the exit confirmation;
		/// on any other menu it returns to the start menu, which may again become StartNewMenu.
		/// </summary>
		public void BackPressed()
		{
			if (this.activeMenu != null && !(this.activeMenu is GameMenu))
			{
				if (this.activeMenu is StartMenu || this.activeMenu is StartNewMenu)
				{
					AudioManager.Instance.PlaySound(SoundIds.Ui_open);
					this.ShowDialogExit();
					return;
				}
				AudioManager.Instance.PlaySound(SoundIds.Ui_click);
				this.SetActiveMenu(E_MenuType.StartMenu);
			}
		}

		/// <summary>
		/// Relies on the header field that Init assigns only for menus whose headerType is not
		/// None.
		/// </summary>
		public void UpdateRedPoint()
		{
			if (this.activeMenu != null)
			{
				this.activeMenu.header.RefreshRedPoint();
			}
		}

		public void UpdateGameMenu()
		{
			// The cast is not guarded by a type test like the hand methods below, so callers must
			// use this and RefreshGameMenu only while a GameMenu is active.
			if (this.activeMenu != null)
			{
				((GameMenu)this.activeMenu).UpdateItem();
			}
		}

		public void RefreshGameMenu()
		{
			if (this.activeMenu != null)
			{
				((GameMenu)this.activeMenu).UpdateUpItem();
			}
		}

		public void HideGameMenu()
		{
			if (this.activeMenu != null && this.activeMenu is GameMenu)
			{
				((GameMenu)this.activeMenu).HideAll();
			}
		}

		public void StartHideHand()
		{
			if (this.activeMenu != null && this.activeMenu is GameMenu)
			{
				((GameMenu)this.activeMenu).StartHideHand();
			}
		}

		public void HideHand()
		{
			if (this.activeMenu != null && this.activeMenu is GameMenu)
			{
				((GameMenu)this.activeMenu).HideHandNow();
			}
		}

		/// <summary>
		/// Showing the hand is suppressed while Ball.Instance.isDunk is set.
		/// </summary>
		public void StartShowHand()
		{
			if (!Ball.Instance.isDunk && this.activeMenu != null && this.activeMenu is GameMenu)
			{
				((GameMenu)this.activeMenu).StartShowHand();
			}
		}

		/// <summary>
		/// Handler for GameManager.OnEnterDunkAction, subscribed in Init. Besides hiding the game
		/// menu, it also turns off the hand object directly.
		/// </summary>
		private void StartDunk(Actor actor)
		{
			this.HideGameMenu();
			if (this.activeMenu != null && this.activeMenu is GameMenu)
			{
				((GameMenu)this.activeMenu).handObj.SetActive(false);
			}
		}

		public void StartUnlock(E_InventoryType type)
		{
			this.unlock.Show(type);
		}

		/// <summary>
		/// passedLevel is one below the stored task level, so a TaskLevel of 5 asks for the scene
		/// reward of level 4.
		/// </summary>
		public void ShowProgress()
		{
			int passedLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) - 1;
			int sceneReward = GameManager.Instance.GetSceneReward(passedLevel);
			int sceneProgress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
			int progressMax = CsvUtils.GetProgressMax(LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0));
			// When Platform.GetVersion29() is 0, a box opens only once progress reaches the
			// maximum; otherwise the progress result dialog opens. isShowBox records which of the
			// two was chosen.
			if (Platform.GetVersion29() == 0)
			{
				if (sceneProgress >= progressMax)
				{
					this.isShowBox = true;
					this.ShowDialogOpenBox(sceneReward);
					return;
				}
				this.isShowBox = false;
				this.ShowDialogResultProgress();
				return;
			}
			else
			{
				// In the other branch the new box dialog always opens. It gets the closest scene
				// reward while progress has not passed the maximum, and id 0 once it has.
				int id = (sceneProgress <= progressMax) ? GameManager.Instance.GetClosestSceneReward(passedLevel) : 0;
				this.isShowBox = false;
				this.ShowDialogOpenBoxNew(id, sceneProgress, progressMax);
			}
		}

		public void ShowShotTime()
		{
			this.shotItem.Show();
		}

		public void ShowBannerBg()
		{
			this.bannerBg.SetActive(true);
		}

		public void HideBannerBg()
		{
			this.bannerBg.SetActive(false);
		}

		/// <summary>
		/// Animates the coin label for the CoinNode at the head of the queue. coin_change_time
		/// counts down from 0.5 in unscaled time, and progress is 1 - remaining / 0.5. For example,
		/// 0.2 s remaining gives 0.6, so base 100 and delta 40 show 124.
		/// </summary>
		private void UpdateMoney()
		{
			if (this.queue.Count == 0)
			{
				return;
			}
			CoinNode coinNode = this.queue.Peek();
			this.coin_change_time -= Time.unscaledDeltaTime;
			float progress = 1f - this.coin_change_time / 0.5f;
			progress = Mathf.Min(1f, progress);
			this.coinLabel.text = string.Empty + (int)DOVirtual.EasedValue(coinNode.coinBase, coinNode.coinBase + coinNode.coinDelta, progress, Ease.Linear);
			// The entry is dequeued once time runs out. The timer is reset only if another entry
			// is waiting; otherwise ShowCoin resets it when it enqueues into an empty queue.
			if (this.coin_change_time < 0f)
			{
				this.queue.Dequeue();
				if (this.queue.Count != 0)
				{
					this.coin_change_time = 0.5f;
				}
			}
		}

		/// <summary>
		/// Spawns flying coin sprites under ts that move to the target sprite, then queues the
		/// label count-up from oldNum by coin_num. The label and sprite become the shared targets
		/// for UpdateMoney and for any coins still in flight.
		/// </summary>
		public void ShowCoin(Transform ts, int oldNum, int coin_num, UILabel label, UISprite sprite, bool isSp = false)
		{
			this.coinSprite = sprite;
			this.coinLabel = label;
			CoinNode item;
			item.coinBase = oldNum;
			item.coinDelta = coin_num;
			// The number of sprites grows more slowly than the reward, in four linear bands on
			// coin_num / 4. For example, 8 becomes 2 and gives ceil(0.8 + 1) = 2 coins; 40 becomes
			// 10 and gives ceil(7 - 0.5) = 7; 200 becomes 50 and gives ceil(2.5 + 12.5) = 15.
			coin_num /= 4;
			int coinCount;
			if (coin_num < 5)
			{
				coinCount = Mathf.CeilToInt((2 * coin_num) / 5f + 1f);
			}
			else if (coin_num < 15)
			{
				coinCount = Mathf.CeilToInt((7 * coin_num) / 10f - 0.5f);
			}
			else if (coin_num < 30)
			{
				coinCount = Mathf.CeilToInt((4 * coin_num) / 15f + 6f);
			}
			else
			{
				coinCount = Mathf.CeilToInt(coin_num / 20f + 12.5f);
			}
			// Low quality caps the effect at three sprites, whatever the reward.
			if (QualityManager.CurrentQuality == Quality.Low && coinCount > 3)
			{
				coinCount = 3;
			}
			this.initPos = Vector3.zero;
			this.coins = new UISprite[coinCount];
			for (int i = 0; i < this.coins.Length; i++)
			{
				// Each coin starts at zero scale under ts, on the UI layer, and at depth 600 with
				// a fixed 70 by 70 size.
				GameObject coinObject = new GameObject();
				coinObject.transform.parent = ts.transform;
				coinObject.layer = LayerMask.NameToLayer("UI");
				coinObject.transform.localPosition = this.initPos;
				coinObject.transform.localScale = new Vector3(0f, 0f, 0f);
				this.coins[i] = coinObject.AddComponent<UISprite>();
				this.coins[i].atlas = this.coinSprite.atlas;
				this.coins[i].spriteName = sprite.spriteName;
				this.coins[i].depth = 600;
				this.coins[i].width = 70;
				this.coins[i].height = 70;
				// The copy gives each closure its own index; capturing the loop variable i would
				// leave every callback seeing its final value.
				int _i = i;
				bool isAudio = true;
				float moveTime = 1f;
				// Special rewards move twice as fast, 0.5 s per leg instead of 1 s.
				if (isSp)
				{
					if (coinCount == 1)
					{
						isAudio = false;
					}
					moveTime = 0.5f;
				}
				// Each coin first scatters to a random offset of up to ±100 horizontally and ±150
				// vertically. It then waits (_i / 3) * 0.1 s, with integer division, so coins 0 to
				// 2 wait 0 s and 3 to 5 wait 0.1 s. Finally it flies to the target sprite's world
				// position.
				DOTween.Sequence().Append(this.coins[_i].transform.DOLocalMove(this.initPos + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-150, 150), 0f), moveTime, false)).AppendInterval((_i / 3) * 0.1f).Append(this.coins[_i].transform.DOMove(this.coinSprite.transform.position, moveTime, false)).AppendCallback(delegate()
				{
					if (coinObject != null)
					{
						// The coins array is dropped once its last element's object has been
						// destroyed, which Unity's overloaded null comparison reports as null.
						DestroyImmediate(coinObject);
						if (this.coins[this.coins.Length - 1] == null)
						{
							this.coins = null;
						}
						if (this.coinSprite != null)
						{
							this.coinSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
						}
						// Only the first coin's arrival queues the label animation, so the
						// count-up starts when the first coin lands. The timer is reset only when
						// nothing is already animating.
						if (_i == 0)
						{
							if (this.queue.Count == 0)
							{
								this.coin_change_time = 0.5f;
							}
							this.queue.Enqueue(item);
						}
					}
				}).AppendCallback(delegate()
				{
					// Each arrival first bumps the target sprite to 1.2 and then tweens it back to
					// 0.885 over 0.2 s, giving a pulse per coin.
					if (this.coinSprite != null)
					{
						this.coinSprite.transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.2f);
					}
				});
				// This scale-up runs alongside the movement sequence, not as one of its steps.
				this.coins[i].transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.5f);
			}
			coin_num = 0;
		}

		[NonSerialized]
		public ShellMenu activeMenu;

		/// <summary>
		/// Set in Awake and used as the global access point by the rest of the UI.
		/// </summary>
		[NonSerialized]
		public static ShellManager Instance;

		protected Transform popupsRoot;

		public UIAtlas newAtlas;

		public GameObject ballLight;

		public GameObject ballLightScene;

		public UILabel labelLevel;

		private int h = 220;

		public ChangeUI tran;

		public GameObject boxObj;

		public ShotItem shotItem;

		/// <summary>
		/// A value of -1 means no click has been accepted yet, which ProposeClick always lets
		/// through.
		/// </summary>
		private float lastClickTime = -1f;

		/// <summary>
		/// The minimum gap in seconds between accepted clicks from different colliders.
		/// </summary>
		[NonSerialized]
		public float MinumumClickDelay = 0.2f;

		[NonSerialized]
		public bool isEndGame;

		[NonSerialized]
		public bool stopUpdateMoney;

		[NonSerialized]
		public bool isBallPress;

		public GameObject bannerBg;

		[NonSerialized]
		public bool isShowLeagueMode;

		/// <summary>
		/// score0, score1, isWin and showAction are not set in this class; they are the stored
		/// result that ShowDialogLeagueMode(int) replays, and -1 in both scores means nothing to
		/// show.
		/// </summary>
		[NonSerialized]
		public int score0;

		[NonSerialized]
		public int score1;

		[NonSerialized]
		public bool isWin;

		public Action showAction;

		private Collider lastClickCollider;

		public GameObject adObj;

		public DialogLeagueMode leagueMode;

		/// <summary>
		/// Filled by Init, keyed by enum value, with one instance per menu and header type; nothing
		/// else adds or removes entries.
		/// </summary>
		public Dictionary<E_MenuType, ShellMenu> menuMap;

		public Dictionary<E_HeaderType, ShellHeader> headerMap;

		public UnlockItem unlock;

		public bool isShowBox;

		private UISprite[] coins;

		private Vector3 initPos;

		private UISprite coinSprite;

		private UILabel coinLabel;

		/// <summary>
		/// Pending label count-ups, each added by the first coin of a ShowCoin call and removed by
		/// UpdateMoney after its 0.5 s animation.
		/// </summary>
		private Queue<CoinNode> queue = new Queue<CoinNode>();

		/// <summary>
		/// Seconds left in the current label animation; only meaningful while the queue is
		/// non-empty.
		/// </summary>
		private float coin_change_time;
	}
}
