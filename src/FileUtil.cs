using UnityEngine;

public class FileUtil
{
    /// <summary>
    /// URL of the streaming-assets folder, ending in "/" so a relative path can be appended.
    /// </summary>
    public static string streamingAssetPath
    {
        get { return "file://" + Application.streamingAssetsPath + "/"; }
    }
}
