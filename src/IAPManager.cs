/*
 * Answers whether purchasable content is locked, using PlayerPrefs ints keyed by product id, where
 * any non-zero value means bought. The singleton is built lazily, and its constructor loads the
 * category table through LoadIAPCSVConfig. On first run it also copies purchase flags from
 * CocosDataPlugin into PlayerPrefs, once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Links a category to the product that unlocks it, plus an inclusive index range
/// lockRange[0]..lockRange[1] of items that stay locked until that product is bought.
/// </summary>
public class IAPLockItem
{
    public string name;
    public string iapId;
    public int[] lockRange = new int[2];
}

public partial class IAPManager
{
    public static string iapIDUnlockAll = "com.dorrivo.fairdeepfriedfood.unlockall";
    public static string iapIDUnlockFoods = "com.dorrivo.fairdeepfriedfood.foods";
    public static string iapIDUnlockDecorations = "com.dorrivo.fairdeepfriedfood.decorations";
    public static string iapIDNOAds = "com.dorrivo.fairdeepfriedfood.noads";

    string keyForIsRestoredFromCocos = "IsRestoredFromCocos";

    private static IAPManager m_instance; //单例对象

    IDictionary<string, IAPLockItem> iapLockItemDic = new Dictionary<string, IAPLockItem>();

    //获取单例
    public static IAPManager instance
    {
        get
        {
            // The object is created on first access, so the config load and the one-time copy
            // happen then.
            if (m_instance == null)
            {
                m_instance = new IAPManager();
            }
            return m_instance;
        }
    }

    private IAPManager()
    {
        LoadIAPCSVConfig();
        // The marker is set and saved only after the copy, so the copy runs on the first
        // construction and not again unless the key is deleted.
        if (PlayerPrefs.GetInt(keyForIsRestoredFromCocos, 0) == 0)
        {
            RestoreFromPreviousVersionCodeInCocos();
            PlayerPrefs.SetInt(keyForIsRestoredFromCocos, 1);
            PlayerPrefs.Save();
        }
    }

    //从cocos中时读取存储数据
    void RestoreFromPreviousVersionCodeInCocos()
    {
        // Only true flags are copied; a false one never clears a purchase already in PlayerPrefs.
        // Both unlock-all and no-ads set IsAdRemovedByIAP.
        if (CocosDataPlugin.GetBoolForKey(iapIDUnlockAll, false))
        {
            Debug.Log("cocos中已经存储了:" + iapIDUnlockAll);
            PlayerPrefs.SetInt(iapIDUnlockAll, 1);
            PluginManager.Instance.IsAdRemovedByIAP = true;
        }

        if (CocosDataPlugin.GetBoolForKey(iapIDUnlockFoods, false))
        {
            PlayerPrefs.SetInt(iapIDUnlockFoods, 1);
            Debug.Log("cocos中已经存储了:" + iapIDUnlockFoods);
        }

        if (CocosDataPlugin.GetBoolForKey(iapIDUnlockDecorations, false))
        {
            PlayerPrefs.SetInt(iapIDUnlockDecorations, 1);
            Debug.Log("cocos中已经存储了:" + iapIDUnlockDecorations);
        }

        if (CocosDataPlugin.GetBoolForKey(iapIDNOAds, false))
        {
            PlayerPrefs.SetInt(iapIDNOAds, 1);
            PluginManager.Instance.IsAdRemovedByIAP = true;
            Debug.Log("cocos中已经存储了:" + iapIDNOAds);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// This checks a whole category: unknown categories count as unlocked, and known ones stay
    /// locked until their product's flag is non-zero.
    /// </summary>
    public bool isLocked(string categoryName)
    {
        //未在字典中存在的默认解锁
        if (!iapLockItemDic.ContainsKey(categoryName))
        {
            return false;
        }
        IAPLockItem lockItem = iapLockItemDic[categoryName];
        Debug.Log("PlayerPrefs.GetInt(" + lockItem.iapId + ")=" + PlayerPrefs.GetInt(lockItem.iapId));
        if (PlayerPrefs.GetInt(lockItem.iapId, 0) != 0)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    public bool isLocked(string categoryName, int indexInCategory)
    {
        if (!iapLockItemDic.ContainsKey(categoryName))
        {
            return false;
        }
        IAPLockItem lockItem = iapLockItemDic[categoryName];
        Debug.Log("PlayerPrefs.GetInt(" + lockItem.iapId + ")=" + PlayerPrefs.GetInt(lockItem.iapId));
        int key = PlayerPrefs.GetInt(lockItem.iapId, 0);
        // An item is locked only while its product is unbought and its index falls in the
        // inclusive range. For example, a range of 3..8 locks indices 3 through 8, while 0..2 stay
        // free.
        if (key == 0 && indexInCategory >= lockItem.lockRange[0] && indexInCategory <= lockItem.lockRange[1])
        {
            return true;
        }
        return false;
    }

    //是否已经解锁
    public bool isIAPUnlock(string iapId)
    {
        return PlayerPrefs.GetInt(iapId, 0) != 0;
    }
}
