/*
 * Unlocks inventory items when a player stat reaches the threshold in the CSV tables, and sells
 * items for the saved Money balance. Unlock scans every item of the three inventory types that is
 * not yet owned and compares the given stat value with that item's threshold. A matching item is
 * marked owned, and ShellManager is asked to start the unlock display. GetNum supplies the current
 * value for each unlock type, and UnlockItem plays the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;
using ThinkingAnalytics;
using _Scripts.UI._UIBase;

/// <summary>
/// Popup for a new item. Show sets the title and picture. Update swaps the locked view for the
/// unlocked view one second later, and hides the popup a second after that.
/// </summary>
public class UnlockItem : MonoBehaviour
{
    public GameObject lockObj;
    public GameObject unlockObj;
    public UILabel labelName;
    public GameObject[] texObj;

    bool isShow = false;
    bool isHide = false;
    float fTime;

    public void Show(E_InventoryType type)
    {
        switch (type)
        {
            case E_InventoryType.Ball:
                labelName.text = "新篮球";
                break;
            case E_InventoryType.Scene:
                labelName.text = "新场地";
                break;
            case E_InventoryType.Role:
                labelName.text = "新角色";
                break;
        }
        // Only the picture whose index equals the inventory type value is shown, so texObj must
        // hold at least three entries in E_InventoryType order.
        for (int i = 0; i < 3; i++)
        {
            if ((int)type == i)
            {
                texObj[i].SetActive(true);
            }
            else
            {
                texObj[i].SetActive(false);
            }
        }
        this.gameObject.SetActive(true);
        UITweener tweener = GetComponent<UITweener>();
        tweener.ResetToBeginning();
        tweener.PlayForward();
        lockObj.SetActive(true);
        unlockObj.SetActive(false);

        isShow = true;
        // Real time keeps both one-second phases running when Time.timeScale is 0. For example,
        // Show at 5.0 s swaps the views after 6.0 s and hides the popup after 7.0 s.
        fTime = Time.realtimeSinceStartup + 1f;
    }


    public void Update()
    {
        if (isShow && fTime < Time.realtimeSinceStartup)
        {
            isShow = false;
            isHide = true;
            lockObj.SetActive(false);
            unlockObj.SetActive(true);
            fTime = Time.realtimeSinceStartup + 1f;
        }

        if (isHide && fTime < Time.realtimeSinceStartup)
        {
            isHide = false;
            this.gameObject.SetActive(false);
        }
    }


}

//新解锁管理器
public class UnlockManager : MonoBehaviour
{
    public static UnlockManager Instance = null;

    void Awake()
    {
        Instance = this;
    }


    //解锁
    public void Unlock(E_UnlockType type, int num)
    {
        //inventoryindex.txt表里是否有此物品，并且未解锁
        for (int i = 0; i < 3; i++)
        {
            // Owned items are skipped, so each item unlocks at most once.
            List<int> inventoryIndex = CsvUtils.GetInventoryKey((E_InventoryType)i);
            for (int j = 0; j < inventoryIndex.Count; j++)
            {
                if (!LocalDataManager.IsHaveInventory((E_InventoryType)i, inventoryIndex[j]))
                {
                    int unlockType = CsvUtils.GetUnlockType((E_InventoryType)i, inventoryIndex[j]);
                    int unlockNum = CsvUtils.GetUnlockNum((E_InventoryType)i, inventoryIndex[j]);
                    //是否到解锁条件。排名解锁和其他解锁判断方法
                    if (unlockType == (int)type)
                    {
                        // Rank counts down. Rank 8 against a threshold of 10 unlocks the item, but
                        // rank 12 does not.
                        if (type == E_UnlockType.Rank)
                        {
                            if (num <= unlockNum)
                            {
                                ShellManager.Instance.StartUnlock((E_InventoryType)i);
                                LocalDataManager.SetInventoryFlag((E_InventoryType)i, inventoryIndex[j], true);
                            }
                        }
                        else
                        {
                            // Other stats count up, so a score of 520 against a threshold of 500
                            // unlocks the item.
                            if (num >= unlockNum)
                            {
                                ShellManager.Instance.StartUnlock((E_InventoryType)i);
                                LocalDataManager.SetInventoryFlag((E_InventoryType)i, inventoryIndex[j], true);
                            }
                        }
                    }
                }
            }
        }
    }


    //购买方法true为购买成功
    public bool Buy(E_InventoryType type, int index)
    {
        int unlockType = CsvUtils.GetUnlockType(type, index);
        int unlockNum = CsvUtils.GetUnlockNum(type, index);
        int myNum = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        // Only items whose table unlock type is 7 can be bought. Any other item, or too little
        // money, returns false and changes nothing.
        if (unlockType == 7)
        {
            if (myNum >= unlockNum)
            {
                // Example: a balance of 300 and a price of 200 leaves 100, and the spend is
                // tracked as useOrGain 0.
                LocalDataManager.SetLocalData(LocalDataType.Money, myNum - unlockNum);
                Dictionary<string, object> properties = new Dictionary<string, object>()
                    {
                        { "useOrGain", 0 },
                        { "gemNum", unlockNum },
                        { "gemPlace", 1 },
                    };
                ThinkingAnalyticsAPI.Track("gem_use_or_gain", properties, "");
                LocalDataManager.SetInventoryFlag(type, index, false);
                return true;
            }
            return false;
        }
        return false;
    }

    //获取解锁物品所需数据的值方法
    public int GetNum(E_UnlockType type)
    {
        // Returns the saved stat each unlock type is judged by, ready to pass to Unlock. Any
        // unlisted type yields 0.
        switch (type)
        {
            case E_UnlockType.Steal:
                return LocalDataManager.GetLocalData(LocalDataType.Steal, 0);
            case E_UnlockType.Bump:
                return LocalDataManager.GetLocalData(LocalDataType.Bump, 0);
            case E_UnlockType.Score:
                return LocalDataManager.GetLocalData(LocalDataType.Score, 0);
            case E_UnlockType.Win:
                return LocalDataManager.GetLocalData(LocalDataType.Win, 0);
            case E_UnlockType.Exp:
                return LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            case E_UnlockType.Rank:
                return GameManager.Instance.fakeRankManager.GetPlayerRank();
        }
        return 0;
    }
}
