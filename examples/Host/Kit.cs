// The host's part: helpers that build the scene layouts and prefabs in code, with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Kit
{
    static readonly Dictionary<string, Sprite> blanks = new Dictionary<string, Sprite>();

    /// <summary>A blank opaque white sprite of w x h world units (100 pixels a unit), shared by size.</summary>
    public static Sprite Blank(float w = 1f, float h = 1f)
    {
        string key = w + "x" + h;
        Sprite sprite;
        if (!blanks.TryGetValue(key, out sprite))
        {
            int pw = Mathf.Max(1, Mathf.RoundToInt(w * 100f));
            int ph = Mathf.Max(1, Mathf.RoundToInt(h * 100f));
            Texture2D tex = new Texture2D(pw, ph);
            Color[] pixels = new Color[pw * ph];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
            tex.SetPixels(pixels);
            tex.Apply();
            sprite = Sprite.Create(tex, new Rect(0, 0, pw, ph), new Vector2(0.5f, 0.5f));
            sprite.name = "blank" + key;
            blanks[key] = sprite;
        }
        return sprite;
    }

    /// <summary>An empty object at local x, y, z under parent.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A sprite object with a blank w x h sprite of that alpha, without a collider.</summary>
    public static SpriteRenderer Pic(string name, Transform parent, float x, float y, float w, float h, float alpha = 1f)
    {
        SpriteRenderer sr = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        sr.sprite = Blank(w, h);
        sr.color = new Color(1f, 1f, 1f, alpha);
        return sr;
    }

    /// <summary>A sprite object with a blank w x h sprite and a box collider of that size.</summary>
    public static SpriteRenderer Spr(string name, Transform parent = null, float x = 0f, float y = 0f, float w = 1f, float h = 1f)
    {
        SpriteRenderer sr = Pic(name, parent, x, y, w, h);
        sr.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return sr;
    }

    /// <summary>A UI object: RectTransform at anchored x, y (pixels) of size w x h.</summary>
    public static RectTransform UI(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        if (parent != null)
        {
            rt.SetParent(parent, false);
        }
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    /// <summary>A UI image with a blank sprite.</summary>
    public static Image Img(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f)
    {
        Image img = UI(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        img.sprite = Blank(w / 100f, h / 100f);
        return img;
    }

    /// <summary>A UI button (image and Button) whose click runs onClick, as the inspector wires it.</summary>
    public static Button Btn(string name, Transform parent, float x = 0f, float y = 0f, UnityAction onClick = null, float w = 100f, float h = 100f)
    {
        Button button = Img(name, parent, x, y, w, h).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>A UI text.</summary>
    public static Text Txt(string name, Transform parent, string text = "", float x = 0f, float y = 0f, float w = 400f, float h = 100f)
    {
        Text t = UI(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A camera-space canvas scaled 0.01 (100 UI pixels a world unit) with its scaler.</summary>
    public static UnityEngine.Canvas Canvas(string name = "Canvas", Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        if (parent != null)
        {
            rt.SetParent(parent, false);
        }
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        UnityEngine.Canvas canvas = go.AddComponent<UnityEngine.Canvas>();
        canvas.worldCamera = UnityEngine.Camera.main;
        go.AddComponent<CanvasScaler>();
        return canvas;
    }

    /// <summary>The main camera at (0, 0, -10), orthographic size 5, and the scene's event system.</summary>
    public static UnityEngine.Camera Camera()
    {
        GameObject go = Obj("Main Camera", null, 0f, 0f, -10f);
        go.tag = "MainCamera";
        UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        Obj("EventSystem").AddComponent<EventSystem>();
        return cam;
    }

    /// <summary>Adds a component and sets its fields, as the inspector does.</summary>
    public static T Add<T>(this GameObject go, System.Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (set != null)
        {
            set(c);
        }
        return c;
    }

    /// <summary>Adds a component and sets its fields, as the inspector does.</summary>
    public static T Add<T>(this Component owner, System.Action<T> set = null) where T : Component
    {
        return owner.gameObject.Add(set);
    }

    /// <summary>Registers blank assets (sprites or clips) under paths for Resources.Load.</summary>
    public static void Sprites(params string[] paths)
    {
        foreach (string path in paths)
        {
            Engine.RegisterAsset(path, Blank());
        }
    }

    /// <summary>Registers blank one-second clips under paths for Resources.Load.</summary>
    public static void Clips(params string[] paths)
    {
        foreach (string path in paths)
        {
            Engine.RegisterAsset(path, AudioClip.Create(path, 44100, 1, 44100, false));
        }
    }
}
