// Part of the stand-in for the Unity engine: rendering data (renderers, sprites, textures, materials, meshes); nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>
        /// On the first read, Unity's material getter copies the shared material. This stub returns
        /// the stored object itself and makes a new Standard material only when none is set.
        /// </summary>
        public Material material
        {
            get { return mat ?? (mat = new Material(Shader.Find("Standard"))); }
            set { mat = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        Mesh m;

        /// <summary>
        /// Unity's mesh getter likewise copies the shared mesh on the first read. Here the assigned
        /// Mesh comes back unchanged, and only an unset one becomes a new empty Mesh.
        /// </summary>
        public Mesh mesh
        {
            get { return m ?? (m = new Mesh()); }
            set { m = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }
    }

    public class Shader : Object
    {
        /// <summary>Every name gives a shader of that name (there are no real shaders here).</summary>
        public static Shader Find(string name)
        {
            // Unity returns null for a name it does not know and the same object on repeated
            // finds; here each call builds a new Shader.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>Local bounds in world units: the rect's size over pixelsPerUnit, centred so the pivot sits at the origin.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                Vector3 center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>pivot is relative to the rect (0..1), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = "",
            };
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The render target draws go to (null: the screen).</summary>
        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth is ignored and no pixel storage exists, while in Unity it sets the depth buffer's
        /// bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A real pixel buffer; row 0 is the bottom row, as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipmap is ignored, and pixels stay float Colors whatever the format. So an RGB24 texture
        /// here keeps any alpha written to it, where Unity stores none and reads back 1.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        /// <summary>
        /// There is no bounds check, while Unity reports an out-of-bounds rectangle. A block past
        /// the right edge reads on from the next row, and one past the top makes Array.Copy throw.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                System.Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new System.ArgumentException("SetPixels: the array holds " + colors.Length + " colors, the texture " + pixels.Length);
            }
            System.Array.Copy(colors, pixels, pixels.Length);
        }

        /// <summary>
        /// Like the block read, this has no bounds check, so a block past the right edge writes
        /// into the next row.
        /// </summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                System.Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
            }
        }

        /// <summary>Uploads the pixels to the GPU in Unity; the buffer is all there is here.</summary>
        public void Apply()
        {
        }

        /// <summary>The pixels as an 8-bit RGBA PNG.</summary>
        public byte[] EncodeToPNG()
        {
            // The PNG always has four channels here, while Unity writes an RGB24 texture without
            // alpha.
            byte[] raw = new byte[(width * 4 + 1) * height];
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[i++] = Byte(c.r);
                    raw[i++] = Byte(c.g);
                    raw[i++] = Byte(c.b);
                    raw[i++] = Byte(c.a);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Fills the texture from an 8-bit, non-interlaced RGB or RGBA PNG; false for any other data.</summary>
        internal bool LoadPng(byte[] data)
        {
            if (data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71)
            {
                return false;
            }
            int w = 0, h = 0, bpp = 0;
            MemoryStream idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = (data[p] << 24) | (data[p + 1] << 16) | (data[p + 2] << 8) | data[p + 3];
                string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int body = p + 8;
                if (type == "IHDR")
                {
                    w = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
                    h = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
                    bpp = data[body + 9] == 6 ? 4 : data[body + 9] == 2 ? 3 : 0;
                    if (data[body + 8] != 8 || data[body + 12] != 0)
                    {
                        bpp = 0;
                    }
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, body, len);
                }
                p = body + len + 4;
            }
            if (bpp == 0 || w <= 0 || h <= 0)
            {
                return false;
            }
            int stride = w * bpp;
            byte[] raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                z.ReadExactly(raw, 0, raw.Length);
            }
            byte[] prev = new byte[stride], cur = new byte[stride];
            width = w;
            height = h;
            pixels = new Color[w * h];
            for (int row = 0; row < h; row++)
            {
                int filter = raw[row * (stride + 1)];
                for (int k = 0; k < stride; k++)
                {
                    int a = k >= bpp ? cur[k - bpp] : 0, b = prev[k], c = k >= bpp ? prev[k - bpp] : 0;
                    int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    cur[k] = (byte)(raw[row * (stride + 1) + 1 + k] + pred);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * bpp;
                    pixels[(h - 1 - row) * w + x] = new Color(cur[o] / 255f, cur[o + 1] / 255f, cur[o + 2] / 255f, bpp == 4 ? cur[o + 3] / 255f : 1f);
                }
                byte[] t = prev;
                prev = cur;
                cur = t;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = System.Math.Abs(p - a), pb = System.Math.Abs(p - b), pc = System.Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static byte Byte(float v)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + body.Length; i++)
            {
                crc ^= i < 8 ? head[i] : body[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    /// <summary>Low-level drawing state; nothing is drawn here.</summary>
    public static class GL
    {
        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>One Graphics.DrawTexture call: where, what, with which material, into which render target.</summary>
        public struct TextureDraw
        {
            public Rect screenRect;
            public Texture texture;
            public Material material;
            public RenderTexture target;
        }

        /// <summary>The latest DrawTexture calls (at most 100), kept instead of rendered.</summary>
        public static readonly List<TextureDraw> draws = new List<TextureDraw>();

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null)
        {
            if (draws.Count == 100)
            {
                draws.RemoveAt(0);
            }
            draws.Add(new TextureDraw { screenRect = screenRect, texture = texture, material = mat, target = RenderTexture.active });
        }
    }
}
