/*
 * Wraps PlayerPrefs as typed get/set helpers keyed either by a raw string or by a LocalDataType
 * enum, whose name becomes the key. Built on these are an int-array codec stored as a
 * '|'-separated string, and per-index ownership flags plus "new item" lists for roles, balls and
 * scenes. SetInventoryFlag both marks an item owned and, by default, adds it to the matching new
 * list, which RemoveNewInventory later clears. Values are written through PlayerPrefs.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Text;
using System;

public static class LocalDataManager
{
    #region String
    public static void SetLocalData(string str, int num)
    {
        PlayerPrefs.SetInt(str, num);
    }

    public static int GetLocalData(string str, int num)
    {
        return PlayerPrefs.GetInt(str, num);
    }

    public static void SetLocalData(string str, float num)
    {
        PlayerPrefs.SetFloat(str, num);
    }

    public static float GetLocalData(string str, float num)
    {
        return PlayerPrefs.GetFloat(str, num);
    }

    public static void SetLocalData(string str0, string str1)
    {
        PlayerPrefs.SetString(str0, str1);
    }

    public static string GetLocalData(string str0, string str1)
    {
        return PlayerPrefs.GetString(str0, str1);
    }
    #endregion

    #region E_LocalData
    public static void SetLocalData(LocalDataType name, int num)
    {
        // Concatenating with string.Empty turns the enum into its name, the same key that
        // name.ToString() yields in SetIntArray, so both paths read and write the same entry.
        PlayerPrefs.SetInt(name + string.Empty, num);
    }

    public static int GetLocalData(LocalDataType name, int num)
    {
        return PlayerPrefs.GetInt(name + string.Empty, num);
    }

    public static void SetLocalData(LocalDataType name, bool ok)
    {
        // Booleans are stored as 1 or 0 in an int entry.
        PlayerPrefs.SetInt(name + string.Empty, ok ? 1 : 0);
    }

    public static int GetLocalData(LocalDataType name)
    {
        return PlayerPrefs.GetInt(name + string.Empty, 0);
    }

    public static bool GetLocalData(LocalDataType name, bool defaultValue)
    {
        // -1 serves as the missing-key marker: an absent key returns defaultValue, and any stored
        // value other than 1, including 0 or 2, reads as false.
        var value = PlayerPrefs.GetInt(name + string.Empty, -1);
        if (value == -1)
        {
            return defaultValue;
        }
        else
        {
            return value == 1;
        }
    }

    public static void SetLocalData(LocalDataType name, float num)
    {
        PlayerPrefs.SetFloat(name + string.Empty, num);
    }

    public static float GetLocalData(LocalDataType name, float num)
    {
        return PlayerPrefs.GetFloat(name + string.Empty, num);
    }

    public static void SetLocalData(LocalDataType name, string num)
    {
        PlayerPrefs.SetString(name + string.Empty, num);
    }

    public static string GetLocalData(LocalDataType name, string num)
    {
        return PlayerPrefs.GetString(name + string.Empty, num);
    }

    public static long GetLocalDataLong(LocalDataType name)
    {
        // The value is stored as a string so it can hold a full long; long.Parse throws if the
        // stored text is not a number, and "0" is used when the key is absent.
        return long.Parse(PlayerPrefs.GetString(name + string.Empty, "0"));
    }

    public static void SetLocalDataLong(LocalDataType name, long num)
    {
        PlayerPrefs.SetString(name + string.Empty, num.ToString());
    }
    #endregion

    #region int[]数组
    /// <summary>
    /// 数组
    /// </summary>
    public static void SetIntArray(LocalDataType name, params int[] intArray)
    {
        string key = name.ToString();
        // An empty array deletes the key, so GetIntArray then returns an empty array; this is why
        // the join below never writes an empty string.
        if (intArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return;
        }

        StringBuilder sb = new StringBuilder();
        int i = 0;
        // Joins the values with '|' and no trailing separator, for example {3, 7, 9} becomes
        // "3|7|9".
        for (; i < intArray.Length - 1; i++)
        {
            sb.Append(intArray[i]).Append("|");
        }
        sb.Append(intArray[intArray.Length - 1]);

        PlayerPrefs.SetString(key, sb.ToString());
    }

    /// <summary>
    /// int数组
    /// </summary>
    public static int[] GetIntArray(LocalDataType name)
    {
        string key = name.ToString();

        // Splits the stored text back on '|' and parses each part, so "3|7|9" returns {3, 7, 9}.
        if (PlayerPrefs.HasKey(key))
        {
            string[] parts = PlayerPrefs.GetString(key).Split('|');
            int[] array = new int[parts.Length];
            int i = 0;
            for (; i < parts.Length; i++)
            {
                array[i] = Convert.ToInt32(parts[i]);
            }

            return array;
        }
        return new int[0];
    }
    #endregion

    #region 其他

    public static void SetRate()
    {
        // A value of 1 means the rate prompt has been handled; IsHaveRate checks for that exact
        // value.
        SetLocalData(LocalDataType.Rate, 1);
    }

    public static bool IsHaveRate()
    {
        return GetLocalData(LocalDataType.Rate, 0) == 1;
    }

    public static void UpdateVideoTime()
    {
        // Stores (now in ticks + HelpUtil.videoRefreshTime) / HelpUtil.secTime as a string.
        SetLocalData(LocalDataType.VideoTime, ((DateTime.Now.Ticks + HelpUtil.videoRefreshTime) / HelpUtil.secTime).ToString());
    }

    public static bool IsFirstLogin()
    {
        // Stays true until SetLogin writes 1.
        return GetLocalData(LocalDataType.IsFirst, 0) == 0;
    }

    public static void SetLogin()
    {
        SetLocalData(LocalDataType.IsFirst, 1);
        // Random.Range with ints excludes the maximum, so RankFirst falls in 9900..9999 and
        // RankNameIndex in 0..1999.
        SetLocalData(LocalDataType.RankFirst, UnityEngine.Random.Range(9900, 10000));
        // The current ticks divided by HelpUtil.rankRefreshTime are cast to int, and the result is
        // stored as the rank time.
        SetLocalData(LocalDataType.RankTime, (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime));
        SetLocalData(LocalDataType.RankNameIndex, UnityEngine.Random.Range(0, 2000));
    }

    /// <summary>
    /// 震动  每一次点击震动启用一次 1启用  0 不启用
    /// </summary>
    public static bool isVibrating()
    {
        // Defaults to true when the key has never been written.
        return GetLocalData(LocalDataType.Vibrating, true);
    }
    /// <summary>
    /// 声音  播放声音启用一次 1启用  0 不启用
    /// </summary>
    public static bool isSound()
    {
        return GetLocalData(LocalDataType.Sound, true);
    }
    #endregion

    #region Inventory
    /// <summary>
    /// 是否已经拥有
    /// </summary>
    public static bool IsHaveInventory(E_InventoryType type, int index)
    {
        // Ownership is a separate int key per item, built from the enum name plus the index, for
        // example RoleFlag with index 3 reads the key "RoleFlag3". Role and Ball have their own
        // keys, and any other type reads scene flags.
        switch (type)
        {
            case E_InventoryType.Role:
                return GetLocalData(LocalDataType.RoleFlag + index.ToString(), 0) == 1;
            case E_InventoryType.Ball:
                return GetLocalData(LocalDataType.BallFlag + index.ToString(), 0) == 1;
            default:
                return GetLocalData(LocalDataType.SceneFlag + index.ToString(), 0) == 1;
        }
    }

    public static void SetInventoryFlag(E_InventoryType type, int index, bool addNew = true)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "role" + index);
                SetLocalData(LocalDataType.RoleFlag + index.ToString(), 1);
                Platform.FlurryLogEventMap(FlurryTitle.Role, FlurryEvent.Count, index.ToString());
                break;
            case E_InventoryType.Ball:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "ball" + index);
                SetLocalData(LocalDataType.BallFlag + index.ToString(), 1);
                Platform.FlurryLogEventMap(FlurryTitle.Ball, FlurryEvent.Count, index.ToString());
                break;
            default:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "scene" + index);
                SetLocalData(LocalDataType.SceneFlag + index.ToString(), 1);
                Platform.FlurryLogEventMap(FlurryTitle.Scene, FlurryEvent.Count, index.ToString());
                break;
        }

        if (addNew)
        {
            // Scene and Ball go to their own new lists, and any other type goes to NewRole.
            switch (type)
            {
                case E_InventoryType.Scene:
                    AddNewInventory(LocalDataType.NewScene, index);
                    break;
                case E_InventoryType.Ball:
                    AddNewInventory(LocalDataType.NewBall, index);
                    break;
                default:
                    AddNewInventory(LocalDataType.NewRole, index);
                    break;
            }
        }
    }

    /// <summary>
    /// 获得正在使用的索引
    /// </summary>
    public static int GetInventoryId(E_InventoryType type)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                return GetLocalData(LocalDataType.RoleId, 0);
            case E_InventoryType.Ball:
                return GetLocalData(LocalDataType.BallId, 0);
            default:
                return GetLocalData(LocalDataType.SceneId, 0);
        }
    }
    /// <summary>
    /// 设置使用的索引
    /// </summary>
    public static void SetInventoryId(E_InventoryType type, int index)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "role" + index);
                SetLocalData(LocalDataType.RoleId, index);
                break;
            case E_InventoryType.Ball:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "ball" + index);
                SetLocalData(LocalDataType.BallId, index);
                break;
            default:
                Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "scene" + index);
                SetLocalData(LocalDataType.SceneId, index);
                break;
        }
    }
    #endregion

    #region 记录新的
    /// <summary>
    /// Duplicates are not checked, so adding the same skin twice stores it twice.
    /// </summary>
    public static void AddNewInventory(LocalDataType type, int skin)
    {
        var array = new List<int>(GetIntArray(type));
        array.Add(skin);
        SetIntArray(type, array.ToArray());
    }

    public static void RemoveNewInventory(LocalDataType type, int skin)
    {
        var array = new List<int>(GetIntArray(type));
        // List.Remove drops only the first match, so a skin added twice still counts as new after
        // a single removal.
        array.Remove(skin);
        SetIntArray(type, array.ToArray());
    }

    public static bool IsNewInventory(LocalDataType type, int skin)
    {
        return new List<int>(GetIntArray(type)).Contains(skin);
    }

    public static bool IsNewInventory(E_InventoryType type, int skin)
    {
        // Role and Scene have their own lists, and any other type is looked up in NewBall.
        switch (type)
        {
            case E_InventoryType.Role:
                return IsNewInventory(LocalDataType.NewRole, skin);
            case E_InventoryType.Scene: //场地
                return IsNewInventory(LocalDataType.NewScene, skin);
            default:
                return IsNewInventory(LocalDataType.NewBall, skin);
        }
    }

    public static void RemoveNewInventory(E_InventoryType type, int skin)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                RemoveNewInventory(LocalDataType.NewRole, skin);
                break;
            case E_InventoryType.Scene: //场地
                RemoveNewInventory(LocalDataType.NewScene, skin);
                break;
            default:
                RemoveNewInventory(LocalDataType.NewBall, skin);
                break;
        }
    }
    #endregion
}
