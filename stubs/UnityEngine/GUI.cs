// Part of the stand-in for the Unity engine: the immediate-mode GUI (labels are kept, not drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>One GUI.Label call.</summary>
        public struct LabelDraw
        {
            public Rect position;
            public string text;
            public GUIStyle style;
        }

        /// <summary>The latest labels drawn (at most 100), kept instead of rendered.</summary>
        public static readonly List<LabelDraw> labels = new List<LabelDraw>();

        public static void Label(Rect position, string text)
        {
            Label(position, text, null);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (labels.Count == 100)
            {
                labels.RemoveAt(0);
            }
            labels.Add(new LabelDraw { position = position, text = text, style = style });
        }
    }
}
