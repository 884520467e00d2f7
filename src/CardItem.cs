/*
 * Runs one reward card in the card-opening dialog. Set stores the reward, where type 0 means id is
 * a coin amount and any other type means id is a role, shows the matching face, and starts an idle
 * tween 2.6 to 3 s later. ClickAction opens the card only once, and only when the parent dialog
 * allows it. After 0.6 s it shows the reward; after 1 s it hides the box and grants the reward to
 * money or the role inventory.
 */
using UnityEngine;

public class CardItem : MonoBehaviour
{
	private UITweener tweener;

	public Animation m_animation;

	public GameObject rewardObj;

	public GameObject moneyObj;

	public GameObject roleObj;

	public UILabel labelNum;

	private int _type;

	private int _id;

	private int _index;

	private _Scripts.UI.DialogOpenCard dialog;

	private bool isShow;

	public void Set(int type, int id, int index)
	{
		_type = type;
		_id = id;
		_index = index;
		dialog = GetComponentInParent<_Scripts.UI.DialogOpenCard>();
		tweener = GetComponent<UITweener>();
		Invoke("PlayAnim", Random.Range(2.6f, 3f));
		if (type == 0)
		{
			moneyObj.SetActive(true);
			labelNum.text = id.ToString();
		}
		else
		{
			roleObj.GetComponent<UISprite>().spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(id);
			roleObj.SetActive(true);
		}
	}

	/// <summary>
	/// Swaps the shown reward without touching the index, the dialog link or the opened state;
	/// unlike Set, it also hides the other face.
	/// </summary>
	public void ReSet(int type, int id)
	{
		_type = type;
		_id = id;
		if (type == 0)
		{
			moneyObj.SetActive(true);
			roleObj.SetActive(false);
			labelNum.text = id.ToString();
		}
		else
		{
			roleObj.GetComponent<UISprite>().spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(id);
			roleObj.SetActive(true);
			moneyObj.SetActive(false);
		}
	}

	private void PlayAnim()
	{
		tweener.PlayForward();
	}

	public void ClickAction()
	{
		if (!isShow && dialog.CanShow())
		{
			isShow = true;
			dialog.CardShow(_index);
			m_animation.Play("open");
			tweener.ResetToBeginning();
			tweener.enabled = false;
			Invoke("ShowReward", 0.6f);
			Invoke("HideBox", 1f);
		}
	}

	private void HideBox()
	{
		m_animation.gameObject.SetActive(false);
		// The old total is read before the add, so ShowCoin gets it with the gain: 100 and 20,
		// after which leagueMoney is 120.
		int leagueMoney = GameManager.Instance.leagueMoney;
		if (_type == 0)
		{
			dialog.ShowCoin(leagueMoney, _id, base.transform);
			GameManager.Instance.leagueMoney += _id;
			LocalDataManager.SetLocalData(LocalDataType.Money, LocalDataManager.GetLocalData(LocalDataType.Money, 0) + _id);
			ThinkingAnalytics.ThinkingAnalyticsAPI.Track("gem_use_or_gain", new System.Collections.Generic.Dictionary<string, object>
			{
				{ "useOrGain", 1 },
				{ "gemNum", _id },
				{ "gemPlace", 3 }
			}, "");
		}
		else
		{
			dialog.labelInfo.text = "获得一个新角色！";
			LocalDataManager.SetInventoryId(E_InventoryType.Role, _id);
			LocalDataManager.SetInventoryFlag(E_InventoryType.Role, _id, true);
		}
	}

	private void ShowReward()
	{
		rewardObj.SetActive(true);
	}
}
