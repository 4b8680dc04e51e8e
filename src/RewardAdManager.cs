/*
 * Tracks which reward items are unlocked, by string key, holding each status in memory and as a
 * PlayerPrefs int. An item must be registered to count as locked: unregistered keys report
 * unlocked and cannot be unlocked. A persistent singleton checks every second whether the relock
 * hour has come since the last saved relock time. When it has, it locks every registered item
 * again and stores the new time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardAdManager : MonoBehaviour {

    private static RewardAdManager m_instance;

    public static RewardAdManager Instance
    {
        get
        {
            // When no instance exists, a new object is created and its component returned. Awake
            // sets m_instance during AddComponent, so later calls reuse it.
            if (m_instance == null)
            {
                GameObject obj = new GameObject("[RewardAdManager]");
                return obj.AddComponent<RewardAdManager>();
            }

            return m_instance;
        }
    }

    IDictionary<string, bool> _dicRewardItemUnLockStatus = new Dictionary<string, bool>();

    System.DateTime _lastLockTime;
    string _lastLockTimeKey = "LastLockTime";
    float _hourForReLock = 0; //检测是否需要重置解锁，当前时间超过_lastLockTime，并且前当前时间的小时数超过_hourForReLock

    void Awake()
    {
        // A second copy, such as one placed in a loaded scene, destroys itself so that only the
        // first one survives scene loads.
        if (m_instance)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        string lastLockTimeValue = PlayerPrefs.GetString(_lastLockTimeKey);

        // A missing saved time counts as first launch. ReLockAllItem then stores the current time,
        // and since nothing is registered yet during Awake, only the time is written. The log
        // before it prints the unset default DateTime.
        if (lastLockTimeValue == null || lastLockTimeValue.Length ==0)//第一次启动设置一个上次的时间
        {
            Debug.Log("first Last Lock Time:" + _lastLockTime.ToString());
            ReLockAllItem();
        }else
        {
            // Parsing uses the current culture, as does the DateTime.ToString used when saving.
            _lastLockTime = Convert.ToDateTime(lastLockTimeValue);
            Debug.Log("read Last Lock Time:" + _lastLockTime.ToString());
        }

        InvokeRepeating("CheckNeedReLock", 1, 1);

    }

    public void RegisterRewardItem(string key)
    {
        if (key.Length == 0)
        {
            return;
        }
        // Duplicate keys are ignored, so the first registration's status stands. The starting
        // status comes from the saved int, where any positive value means unlocked.
        if (!_dicRewardItemUnLockStatus.ContainsKey(key))
        {
            _dicRewardItemUnLockStatus.Add(key, PlayerPrefs.GetInt(key, 0)>0 ? true : false);
        }
    }

    public void ResisterRewardItems(string category, int from, int to)
    {
        // Registers the keys category_from through category_to inclusive. For example, ("hat", 1,
        // 3) gives hat_1, hat_2 and hat_3. Nothing is registered if from is greater than to.
        for (int i = from; i <= to; i++)
        {
            string key = category + "_" + i;
            RegisterRewardItem(key);
        }
    }

    public bool IsItemUnLocked(string key)
    {
        //未登记的都默认是解锁了
        if (_dicRewardItemUnLockStatus.ContainsKey(key))
        {
            bool status = _dicRewardItemUnLockStatus[key];
            return status;
        }
        return true;
    }

    public bool IsItemUnLocked(string categoryName, int index)
    {
        string key = categoryName + "_" + index;
        return IsItemUnLocked(key);
    }

    void ReLockAllItem()
    {
        // The keys are copied first, because assigning through the indexer while iterating Keys
        // would invalidate the enumerator.
        List<string> keys = new List<string>(_dicRewardItemUnLockStatus.Keys);
        foreach (var key in keys)
        {
            _dicRewardItemUnLockStatus[key] = false;
            PlayerPrefs.SetInt(key, 0);
        }

        _lastLockTime = System.DateTime.Now.ToLocalTime();
        PlayerPrefs.SetString(_lastLockTimeKey, _lastLockTime.ToString());
        PlayerPrefs.Save();
    }

    public void UnLockItem(string key)
    {
        Debug.Log("Reward UnLock Item: " + key);
        // An unregistered key is only logged, so registration has to come before unlocking.
        if (_dicRewardItemUnLockStatus.ContainsKey(key))
        {
            _dicRewardItemUnLockStatus[key] = true;
            PlayerPrefs.SetInt(key, 1);

            PlayerPrefs.Save();
        }else
        {
            Debug.Log("Warning, you want to unlock "+ key + " but it not registered");
        }
    }
    public void UnLockItem(string categoryName, int index)
    {
        string key = categoryName + "_" + index;
        UnLockItem(key);
    }


    void CheckNeedReLock()
    {
        if(IsItTimeToReLock())
        {
            Debug.Log("Time to ReLockAllItem");
            ReLockAllItem();
        }

    }

    //检查该重置解锁了吗
    bool IsItTimeToReLock()
    {
        // With _hourForReLock at 0, the first rule never fires because no hour is below 0. The
        // second rule fires once a full day has passed: a lock at 22:00 relocks at 22:00 the next
        // day, when ts.Days reaches 1.
        var currentData = System.DateTime.Now;

        System.DateTime t = currentData.ToLocalTime();
        System.TimeSpan ts = t.Subtract(_lastLockTime);
        //如果相差天数为0且当前时间小时大于_hourForReLock且_lastLockTime（锁定时间的）小时小于_hourForReLock
        if (ts.Days == 0 && t.Hour >= _hourForReLock && _lastLockTime.Hour < _hourForReLock)
        {
            return true;
        }

        //如果相差天数大于0，当前时间小时大于_hourForReLock
        if (ts.Days > 0 && t.Hour >= _hourForReLock)
        {
            return true;
        }
        return false;
    }
}
