/*
 * Shows one of several court backgrounds with its two baskets, colours each side's zone from role
 * data, and drives basket animations and see-through. Scene ids arrive 1-based and go through
 * GetIndex, which swaps the first two slots. The basket and zone arrays hold two entries per
 * background: even for the player side, odd for the AI side. Awake adds quality-dependent extra
 * scenery to each background and then static-batches it.
 */
using _Scripts.CsvDataUtil;
using UnityEngine;

public class BgManager : MonoBehaviour
{
	public GameObject[] bg;
	public Animator[] basket; //bg*2
	public GameObject[] zone; //bg*2
	public GameObject[] playerBasket;
	public GameObject bgRoot;
	public GameObject[] roadBg;
	public GameObject startObj;
	public GameObject fxObj;

	public static BgManager Instance;

	private int alphaId;
	void Awake()
	{
		Instance = this;

		// Quality levels 0 and 1 turn shadows off.
		if (QualityManager.CurrentQuality <= Quality.Low)
		{
			QualitySettings.shadowDistance = 0;
		}

		for (int i = 0; i < bg.Length; i++)
		{
			if (QualityManager.isShowSceneExtraSmall())
			{
				GameObject prefab = Resources.Load("Scene/SceneExtraSamll" + i) as GameObject;
				if (prefab != null)
				{
					GameObject obj = GameObject.Instantiate(prefab);
					obj.transform.parent = bg[i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
				}
			}

			if (QualityManager.isShowSceneExtraBig()) 
			{
				GameObject prefab = Resources.Load("Scene/SceneExtraBig" + i) as GameObject;
				if (prefab != null)
				{
					GameObject obj = GameObject.Instantiate(prefab);
					obj.transform.parent = bg[i].transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
				}
			}

			StaticBatchingUtility.Combine(bg[i]);
		}

		alphaId = Shader.PropertyToID("_Alpha");
	}

	/// <summary>
	/// Scene id 1 maps to slot 1, id 2 to slot 0, and id 3 to slot 2; higher ids pass through
	/// unchanged.
	/// </summary>
	private int GetIndex(int index)
	{
		if (index < 2)
		{
			index = index ^ 1;
		}

		return index;
	}

	public void Show(int index)
	{
		// The road backdrop root is hidden while a court is shown and comes back through HideAll.
		HideRoadBg();
		index = GetIndex(index - 1);

		for (int i = 0; i < bg.Length; i++)
		{
			if (i == index)
			{
				bg[i].SetActive(true);
				basket[i * 2].gameObject.SetActive(true);
				basket[i * 2 + 1].gameObject.SetActive(true);
				PointManager.Instance.Show(i);

				// Background slot 3 uses dirObj1; every other slot uses dirObj0.
				if (i == 3)
				{
					GameManager.Instance.dirObj = GameManager.Instance.dirObj1;
				}
				else
				{
					GameManager.Instance.dirObj = GameManager.Instance.dirObj0;
				}
			}
			else
			{
				bg[i].SetActive(false);
				basket[i * 2].gameObject.SetActive(false);
				basket[i * 2 + 1].gameObject.SetActive(false);
			}
		}
	}

	public void HideAll()
	{
		for (int i = 0; i < bg.Length; i++)
		{
			bg[i].SetActive(false);
			basket[i * 2].gameObject.SetActive(false);
			basket[i * 2 + 1].gameObject.SetActive(false);
		}

		ShowRoadBg();
	}

	public void InitColor()
	{
		int index = LocalDataManager.GetInventoryId(E_InventoryType.Scene);
		int playerIndex = LocalDataManager.GetInventoryId(E_InventoryType.Role);
		int aiIndex = _Scripts.CsvDataUtil.CsvUtils.GetEnemyNum(playerIndex, -10000);

		ChangeColor(index, playerIndex, aiIndex);
	}

	public void ChangeColor(int index, int playerIndex, int aiIndex)
	{
		index = GetIndex(index - 1);

		// Each side's colour is set only when its role record exists.
		if (_Scripts.CsvDataUtil.CsvUtils.GetRole(playerIndex) != null)
		{
			Color color0 = HelpUtil.GetColor(_Scripts.CsvDataUtil.CsvUtils.GetRole(playerIndex).colorValue);
			zone[index * 2].GetComponent<MeshRenderer>().material.SetColor("_Color", color0);			
		}

		if (_Scripts.CsvDataUtil.CsvUtils.GetRole(aiIndex) != null)
		{
			Color color1 = HelpUtil.GetColor(_Scripts.CsvDataUtil.CsvUtils.GetRole(aiIndex).colorValue);
			zone[index * 2 + 1].GetComponent<MeshRenderer>().material.SetColor("_Color", color1);
		}
	}

	public void PlayAnim(int basketId, int index, bool isPlayer)
	{
		index = GetIndex(index - 1);
		int id = index * 2;	
		if (isPlayer == false)
		{
			id++;
		}

		if (basket[id] != null)
		{
			// The state name is "Anim" plus a two-digit id, so basketId 3 plays "Anim03".
			basket[id].Play("Anim" + basketId.ToString("00"));
		}
	}

	public void SetBasketAlpha(int index, bool isAlpha = false)
	{
		index = GetIndex(index - 1);
		// Only slots 1 and 2 (scene ids 1 and 3) get see-through; alpha is 0.5 when on and 1
		// otherwise.
		if (index == 1 || index == 2)
		{
			var   sr = playerBasket[index].GetComponent<SkinnedMeshRenderer>();
			if (isAlpha)
			{
				sr.material.SetFloat(alphaId, 0.5f);
			}
			else
			{
				sr.material.SetFloat(alphaId, 1f);
			}
		}
	}

	public void ShowRoadBg()
	{
		bgRoot.SetActive(true);
	}

	public void HideRoadBg()
	{
		bgRoot.SetActive(false);
	}
}
