// Part of the stand-in for the Unity engine: WWW (local files only; this machine has no network).
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Reads a file:// URL or a plain path at once, so it is done when yielded. A missing or
    /// unreadable file sets error and gives no bytes.
    /// </summary>
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        byte[] bytes;
        public string error { get; private set; }
        public bool isDone => true;

        public override bool keepWaiting => false;

        public WWW(string url)
        {
            bytes = new byte[0];
            try
            {
                string path = url.StartsWith("file://") ? new System.Uri(url).LocalPath : url;
                bytes = File.ReadAllBytes(path);
            }
            catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException || e is System.UriFormatException || e is System.ArgumentException || e is System.NotSupportedException)
            {
                error = "Couldn't open file " + url + ": " + e.Message;
            }
        }

        /// <summary>A new texture each time: the file's image when it is an 8-bit RGB(A) PNG, else a blank 8 x 8 one.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                try
                {
                    if (t.LoadPng(bytes))
                    {
                        return t;
                    }
                }
                catch (System.Exception e) when (e is InvalidDataException || e is EndOfStreamException || e is System.IndexOutOfRangeException)
                {
                }
                return new Texture2D(8, 8);
            }
        }

        public Texture2D textureNonReadable => texture;

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Holds nothing: it only makes the namespace exist for `using UnityEngine.Networking;`.</summary>
    internal static class NamespaceMarker
    {
    }
}
