// Stand-in for the native plugin SDK's plugin manager: ads, alerts, permissions and the save/reward callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginManager
{
    private static PluginManager m_instance;

    public static PluginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PluginManager();
            }
            return m_instance;
        }
    }

    // No network here, so nothing that needs one is offered.
    public static bool netAvailable = false;

    public AdsPlugin adsPlugin = new AdsPlugin();
    public InternalSDK internalSDk = new InternalSDK();

    public bool IsAdRemovedByIAP;

    // Raised with (reward name, amount, skipped) by a reward ad; no ad runs here, so only a caller's own invoke raises it.
    public Action<string, int, bool> OnAdsRewardHandler;
    public Action OnImageSaveSuccessed;
    public Action OnImageSaveFailed;
    public Action<bool> OnPermissionAction;

    public void ShowRewardAdOrShowCrossIfRewardNotReady()
    {
        // No reward ad can be ready here: the cross-promotion is shown instead and nothing is rewarded.
        Debug.Log("PluginManager: no reward ad is ready, showing the cross-promotion instead");
    }

    public void RequestPermission()
    {
        // This device has no permission dialog to refuse with, so the answer is always granted.
        if (OnPermissionAction != null)
        {
            OnPermissionAction(true);
        }
    }
}

public class AdsPlugin
{
    private readonly HashSet<int> _hiddenSlots = new HashSet<int>();

    public void SetHidden(int slot, bool hidden)
    {
        if (hidden)
        {
            _hiddenSlots.Add(slot);
        }
        else
        {
            _hiddenSlots.Remove(slot);
        }
    }

    public bool IsHidden(int slot)
    {
        return _hiddenSlots.Contains(slot);
    }
}

public class InternalSDK
{
    public void popAlertDialog(string text)
    {
        Debug.Log("Alert: " + text);
    }
}
