/*
 * Keeps the ads plugin's index 0 hidden while enabled, and visible again once disabled.
 */
using UnityEngine;

public class BannerPause : MonoBehaviour {

    void OnEnable()
    {
        PluginManager.Instance.adsPlugin.SetHidden(0, true);
    }
    void OnDisable()
    {
        PluginManager.Instance.adsPlugin.SetHidden(0, false);
    }
}
