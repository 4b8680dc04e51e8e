using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The purchase locks (IAPManager) and the reward unlocks (RewardAdManager).</summary>
public class LockRuleTests : GameTest
{
    const string DataFolder = "UNITY_PERSISTENT_DATA";

    /// <summary>A new IAPManager, as a newly started program makes it.</summary>
    static IAPManager FreshIAP()
    {
        typeof(IAPManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return IAPManager.instance;
    }

    /// <summary>The program starts again: objects are gone and the saved data is read back from disk.</summary>
    static void Restart()
    {
        Engine.ResetAll();
        string folder = Environment.GetEnvironmentVariable(DataFolder);
        Environment.SetEnvironmentVariable(DataFolder, folder + "-elsewhere");
        PlayerPrefs.HasKey("");
        Environment.SetEnvironmentVariable(DataFolder, folder);
        PlayerPrefs.HasKey("");
    }

    [Fact]
    public void PurchaseLocks_FollowConfigRangesAndBoughtPurchases()
    {
        IAPManager iap = FreshIAP();

        Assert.False(iap.isLocked("foods", 5));
        Assert.True(iap.isLocked("foods", 6));
        Assert.True(iap.isLocked("foods", 10));
        Assert.False(iap.isLocked("foods", 11));
        Assert.True(iap.isLocked("foods"));
        Assert.False(iap.isLocked("sauce", 4));
        Assert.True(iap.isLocked("sauce", 5));
        Assert.True(iap.isLocked("side-dish", 9));
        Assert.False(iap.isLocked("side-dish", 10));
        Assert.False(iap.isLocked("cups"));
        Assert.False(iap.isLocked("cups", 7));

        PlayerPrefs.SetInt(IAPManager.iapIDUnlockFoods, 1);
        Assert.False(iap.isLocked("foods"));
        Assert.False(iap.isLocked("foods", 8));
        Assert.True(iap.isLocked("drink", 8));

        PlayerPrefs.SetInt(IAPManager.iapIDUnlockDecorations, 1);
        Assert.False(iap.isLocked("drink", 8));
        Assert.False(iap.isLocked("plate"));
    }

    [Fact]
    public void RestoreFromEarlierVersion_RunsOncePerInstall()
    {
        // A new install: nothing saved on disk yet.
        PlayerPrefs.Save();
        PlayerPrefs.SetInt("setBeforeFirstStart", 1);
        FreshIAP();
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("IsRestoredFromCocos"));
        Assert.Equal(1, PlayerPrefs.GetInt("setBeforeFirstStart"));

        // On the next start the restore (and its save) does not run again.
        PlayerPrefs.SetInt("setBeforeSecondStart", 1);
        FreshIAP();
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("IsRestoredFromCocos"));
        Assert.False(PlayerPrefs.HasKey("setBeforeSecondStart"));
    }

    [Fact]
    public void RewardItems_UnregisteredAreUnlocked_UnlockIsSaved()
    {
        // A new install: nothing saved on disk yet.
        PlayerPrefs.Save();
        RewardAdManager rewards = RewardAdManager.Instance;
        rewards.ResisterRewardItems("foods", 6, 10);

        Assert.True(rewards.IsItemUnLocked("foods", 5));
        Assert.True(rewards.IsItemUnLocked("drink_3"));
        Assert.False(rewards.IsItemUnLocked("foods", 6));
        Assert.False(rewards.IsItemUnLocked("foods_10"));

        rewards.UnLockItem("foods", 7);
        rewards.UnLockItem("foods_11");
        Assert.True(rewards.IsItemUnLocked("foods", 7));
        Assert.False(rewards.IsItemUnLocked("foods", 8));
        Assert.Equal(1, PlayerPrefs.GetInt("foods_7"));
        Assert.False(PlayerPrefs.HasKey("foods_11"));

        Restart();
        rewards = RewardAdManager.Instance;
        rewards.ResisterRewardItems("foods", 6, 10);
        // The unlock was saved: it survives the restart.
        Assert.True(rewards.IsItemUnLocked("foods", 7));
        Assert.False(rewards.IsItemUnLocked("foods", 8));
    }

    [Fact]
    public void RewardItems_RelockOnANewDay_AfterFirstStartBaseline()
    {
        RewardAdManager.Instance.ResisterRewardItems("foods", 6, 10);
        DateTime baseline = Convert.ToDateTime(PlayerPrefs.GetString("LastLockTime"));
        Assert.True(Math.Abs((DateTime.Now - baseline).TotalMinutes) < 1);

        // Last locked yesterday: a second after waking, every item locks again and today becomes the baseline.
        Engine.ResetAll();
        PlayerPrefs.SetInt("foods_6", 1);
        PlayerPrefs.SetString("LastLockTime", DateTime.Now.AddDays(-1).ToString());
        RewardAdManager rewards = RewardAdManager.Instance;
        rewards.ResisterRewardItems("foods", 6, 10);
        Assert.True(rewards.IsItemUnLocked("foods", 6));
        Engine.Run(1.5f);
        Assert.False(rewards.IsItemUnLocked("foods", 6));
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("LastLockTime")).Date);

        // The relock was saved: it holds after a new start.
        Restart();
        rewards = RewardAdManager.Instance;
        rewards.ResisterRewardItems("foods", 6, 10);
        Assert.False(rewards.IsItemUnLocked("foods", 6));

        // Unlocked again the same day, it stays unlocked.
        rewards.UnLockItem("foods", 6);
        Engine.Run(3f);
        Assert.True(rewards.IsItemUnLocked("foods", 6));
    }
}
