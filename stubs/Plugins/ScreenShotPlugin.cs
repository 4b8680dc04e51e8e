// Stand-in for the native plugin SDK's screenshot service: capture, album save and mail.
using System.IO;
using UnityEngine;

public static class ScreenShotPlugin
{
    private static Texture2D _capture;

    // Nothing is rendered here, so the capture is a blank texture of the screen's size.
    public static Texture2D Capture(bool option)
    {
        _capture = new Texture2D(Screen.width, Screen.height);
        return _capture;
    }

    // Writes the capture as a PNG file into the album folder under persistentDataPath, then raises the save result.
    public static void ScreenshotWriteToAlbum()
    {
        bool saved = false;
        if (_capture != null)
        {
            try
            {
                string folder = Path.Combine(Application.persistentDataPath, "Album");
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, "Screenshot_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
                File.WriteAllBytes(file, _capture.EncodeToPNG());
                Debug.Log("ScreenShotPlugin: saved " + file);
                saved = true;
            }
            catch (System.Exception e)
            {
                Debug.Log("ScreenShotPlugin: save failed: " + e.Message);
            }
        }
        System.Action result = saved ? PluginManager.Instance.OnImageSaveSuccessed : PluginManager.Instance.OnImageSaveFailed;
        if (result != null)
        {
            result();
        }
    }

    public static void SendEmail()
    {
        Debug.Log("ScreenShotPlugin: a mail window with the capture would open here");
    }

    public static void Clear()
    {
        _capture = null;
    }
}
