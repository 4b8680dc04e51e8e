// Stand-in for the native plugin SDK's reader of the earlier version's saved data.
public static class CocosDataPlugin
{
    // No earlier version's data is on this device: the default comes back (nothing restored, nothing paid).
    public static bool GetBoolForKey(string key, bool defaultValue)
    {
        return defaultValue;
    }
}
