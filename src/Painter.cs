using UnityEngine;

/// <summary>
/// Bites shapes out of its SpriteRenderer's sprite: the sprite's pixels are copied into a texture of
/// its own the first time they are needed, and that copy is what gets eaten and shown.
/// </summary>
public class Painter : MonoBehaviour
{
    private SpriteRenderer _renderer;
    private Texture2D _texture;
    private Color[] _pixels;
    private int _width;
    private int _height;
    private int _solidCount; // pixels of the original sprite that were not transparent
    private bool[] _solid;
    private int _eatenCount;

    /// <summary>
    /// The world point's place on the sprite, 0..1 across its width and height (outside 0..1 when the
    /// point is off the sprite).
    /// </summary>
    public Vector2 SpriteHitPoint2UV(Vector3 worldPoint)
    {
        Bounds bounds = GetComponent<SpriteRenderer>().sprite.bounds;
        Vector3 local = transform.InverseTransformPoint(worldPoint);
        return new Vector2((local.x - bounds.min.x) / bounds.size.x, (local.y - bounds.min.y) / bounds.size.y);
    }

    /// <summary>
    /// Clears the pixels under the shape's non-transparent pixels, with the shape centred at (u, v).
    /// </summary>
    public void DrawTexture(Texture2D shape, float u, float v)
    {
        if (shape == null || !PrepareCopy())
        {
            return;
        }
        Color[] shapePixels = shape.GetPixels();
        int left = Mathf.RoundToInt(u * _width - shape.width * 0.5f);
        int bottom = Mathf.RoundToInt(v * _height - shape.height * 0.5f);
        for (int y = 0; y < shape.height; y++)
        {
            int py = bottom + y;
            if (py < 0 || py >= _height)
            {
                continue;
            }
            for (int x = 0; x < shape.width; x++)
            {
                int px = left + x;
                if (px < 0 || px >= _width || shapePixels[y * shape.width + x].a <= 0)
                {
                    continue;
                }
                int index = py * _width + px;
                if (_pixels[index].a > 0 && _solid[index])
                {
                    _eatenCount++;
                }
                _pixels[index] = Color.clear;
            }
        }
        _texture.SetPixels(_pixels);
        _texture.Apply();
    }

    /// <summary>
    /// Share (0..100) of the sprite's originally non-transparent pixels eaten so far.
    /// </summary>
    public float getCompletePercent()
    {
        if (_solidCount == 0)
        {
            return 0f;
        }
        return _eatenCount * 100f / _solidCount;
    }

    bool PrepareCopy()
    {
        if (_texture != null)
        {
            return true;
        }
        _renderer = GetComponent<SpriteRenderer>();
        if (_renderer == null || _renderer.sprite == null)
        {
            return false;
        }
        Sprite sprite = _renderer.sprite;
        Rect rect = sprite.rect;
        _width = (int)rect.width;
        _height = (int)rect.height;
        if (sprite.texture != null)
        {
            _pixels = sprite.texture.GetPixels((int)rect.x, (int)rect.y, _width, _height);
        }
        else
        {
            // A sprite without pixel data is taken as opaque white.
            _pixels = new Color[_width * _height];
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = Color.white;
            }
        }
        _solid = new bool[_pixels.Length];
        for (int i = 0; i < _pixels.Length; i++)
        {
            _solid[i] = _pixels[i].a > 0;
            if (_solid[i])
            {
                _solidCount++;
            }
        }
        _texture = new Texture2D(_width, _height);
        _texture.SetPixels(_pixels);
        _texture.Apply();
        // The pivot keeps the copy where the original sprite sat.
        Bounds bounds = sprite.bounds;
        Vector2 pivot = new Vector2(-bounds.min.x / bounds.size.x, -bounds.min.y / bounds.size.y);
        _renderer.sprite = Sprite.Create(_texture, new Rect(0, 0, _width, _height), pivot);
        return true;
    }
}
