// Stand-in of the Unity engine (UnityEngine): textures, sprites, audio clips, text assets, asset bundles, shaders, materials, meshes, Resources and the GPU holders, written for this project's build on .NET. Nothing renders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
        YUY2 = 21, BC4 = 26, BC5 = 27, BC6H = 24, BC7 = 25, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48, R8 = 63, RG16 = 62
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum SpriteMeshType { FullRect, Tight }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

    public enum RenderTextureFormat
    {
        ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
        ARGB2101010 = 8, DefaultHDR = 9, ARGB64 = 10, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14,
        RHalf = 15, R8 = 16, ARGBInt = 17, RGInt = 18, RInt = 19, BGRA32 = 20
    }

    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    [Flags]
    public enum ComputeBufferType { Default = 0, Raw = 1, Append = 2, Counter = 4, Constant = 8, Structured = 16, IndirectArguments = 256, DrawIndirect = 256, GPUMemory = 512 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public TextureWrapMode wrapModeU { get => wrapMode; set => wrapMode = value; }
        public TextureWrapMode wrapModeV { get => wrapMode; set => wrapMode = value; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public virtual int mipmapCount => 1;
        public virtual bool isReadable => true;
        public Vector2 texelSize => new Vector2(w == 0 ? 0 : 1f / w, h == 0 ? 0 : 1f / h);
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        byte[] source;
        bool sourceIsJpeg, modified;
        readonly bool mipChain;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        /// <summary>
        /// The linear argument is ignored in this stub, while Unity uses it to create the texture
        /// in linear rather than sRGB color space.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            this.mipChain = mipChain;
            Allocate(width, height);
        }

        void Allocate(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color32[w * h];
        }

        public override int mipmapCount => mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(w, h)), 2)) : 1;

        static Texture2D white, black;
        public static Texture2D whiteTexture => white ?? (white = Filled(new Color32(255, 255, 255, 255), "UnityWhite"));
        public static Texture2D blackTexture => black ?? (black = Filled(new Color32(0, 0, 0, 255), "UnityBlack"));

        static Texture2D Filled(Color32 c, string name)
        {
            var t = new Texture2D(4, 4) { name = name };
            for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = c;
            return t;
        }

        // Reads the size from PNG (IHDR) or JPEG (SOFn) bytes and keeps the bytes. PNG pixels are decoded
        // (non-interlaced); JPEG pixels are left blank. Other data gives Unity's 8 x 8 placeholder and false.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// markNonReadable is ignored in this stub, so isReadable stays true and the pixels stay
        /// readable; in Unity, passing true makes the texture non-readable after loading.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (ImageSize(data, out int width, out int height, out bool jpeg))
            {
                format = jpeg ? TextureFormat.RGB24 : TextureFormat.RGBA32;
                Allocate(width, height);
                source = data;
                sourceIsJpeg = jpeg;
                modified = false;
                if (!jpeg) Png.Decode(data, pixels, width, height);
                return true;
            }
            Allocate(8, 8);
            source = null;
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 0, 0, 255);
            return false;
        }

        internal static bool ImageSize(byte[] d, out int width, out int height, out bool jpeg)
        {
            width = height = 0;
            jpeg = false;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                width = BigEndian(d, 16);
                height = BigEndian(d, 20);
                return width > 0 && height > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = (d[i + 5] << 8) | d[i + 6];
                    width = (d[i + 7] << 8) | d[i + 8];
                    jpeg = true;
                    return width > 0 && height > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];

        public byte[] EncodeToPNG() => Png.Encode(pixels, w, h);

        // JPEG encoding is not done here: a texture that came from JPEG bytes and was not changed gives those
        // bytes back; any other texture gives its PNG encoding.
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality) => sourceIsJpeg && !modified && source != null ? (byte[])source.Clone() : EncodeToPNG();

        int Index(int x, int y)
        {
            if (w == 0 || h == 0) return -1;
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % w) + w) % w; y = ((y % h) + h) % h; }
            else { x = Math.Clamp(x, 0, w - 1); y = Math.Clamp(y, 0, h - 1); }
            return y * w + x;
        }

        static Color ToColor(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        static byte B(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        static Color32 ToColor32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));

        public Color GetPixel(int x, int y) { int i = Index(x, y); return i < 0 ? new Color(0, 0, 0, 0) : ToColor(pixels[i]); }
        /// <summary>
        /// This stub returns the nearest pixel, found by flooring u * w and v * h, with no
        /// blending; Unity's GetPixelBilinear interpolates between the four surrounding texels. For
        /// example, u = 0.49 on a 4-wide texture reads column 1 unblended.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)Math.Floor(u * w), (int)Math.Floor(v * h));
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            pixels[y * w + x] = ToColor32(color);
            modified = true;
        }

        public Color[] GetPixels() => pixels.Select(ToColor).ToArray();
        /// <summary>
        /// The mip level is ignored in this stub, and the full-size pixels are always returned;
        /// Unity returns the pixels of the requested mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        /// <summary>
        /// As with GetPixels, the mip level is ignored here, so level 0 is always copied; Unity
        /// returns the pixels of that mip level.
        /// </summary>
        public Color32[] GetPixels32(int miplevel) => GetPixels32();

        public void SetPixels(Color[] colors) => SetPixels(colors, 0);
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array");
            for (int i = 0; i < colors.Length; i++) pixels[i] = ToColor32(colors[i]);
            modified = true;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) => SetPixels(x, y, blockWidth, blockHeight, colors, 0);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors) => SetPixels32(colors, 0);
        public void SetPixels32(Color32[] colors, int miplevel)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available in the source array");
            Array.Copy(colors, pixels, colors.Length);
            modified = true;
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// Apply does nothing in this stub because there is no GPU copy to update, and
        /// makeNoLongerReadable is ignored, so pixel reads keep working; in Unity, passing true
        /// frees the CPU copy, and later reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height) { Allocate(width, height); modified = true; return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
        public bool Reinitialize(int width, int height) => Resize(width, height);

        // Nothing renders, so what is read is blank: the area is left as it was.
        public void ReadPixels(Rect source, int destX, int destY) { modified = true; }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { modified = true; }

        /// <summary>
        /// The bytes are always 4 per pixel, in r, g, b, a order, for the top level only, whatever
        /// format says; Unity returns the data laid out in the texture's own format, including its
        /// mip levels. An RGB24 texture of 2 x 2 gives 16 bytes here, where Unity gives 12 for that
        /// level.
        /// </summary>
        public byte[] GetRawTextureData() => MemoryMarshal.AsBytes(pixels.AsSpan()).ToArray();
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) return;
            MemoryMarshal.AsBytes(pixels.AsSpan()).Clear();
            data.AsSpan(0, Math.Min(data.Length, pixels.Length * 4)).CopyTo(MemoryMarshal.AsBytes(pixels.AsSpan()));
            modified = true;
        }
    }

    // PNG of 8-bit RGBA rows, filter 0, zlib via ZLibStream; and a decoder for non-interlaced PNGs.
    static class Png
    {
        static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        static uint Crc(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
            Array.Copy(data, 0, buf, 4, data.Length);
            WriteBE(s, (uint)data.Length);
            s.Write(buf, 0, buf.Length);
            WriteBE(s, Crc(buf, 0, buf.Length));
        }

        static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        public static byte[] Encode(Color32[] pixels, int w, int h)
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w); WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", ihdr.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                    {
                        var c = pixels[y * w + x];
                        row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
                    }
                    zs.Write(row, 0, row.Length);
                }
            }
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        public static void Decode(byte[] d, Color32[] pixels, int w, int h)
        {
            try
            {
                int bitDepth = 8, colorType = 6, interlace = 0, pos = 8;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                while (pos + 8 <= d.Length)
                {
                    int len = (d[pos] << 24) | (d[pos + 1] << 16) | (d[pos + 2] << 8) | d[pos + 3];
                    string type = Encoding.ASCII.GetString(d, pos + 4, 4);
                    int start = pos + 8;
                    if (len < 0 || start + len > d.Length) break;
                    if (type == "IHDR") { bitDepth = d[start + 8]; colorType = d[start + 9]; interlace = d[start + 12]; }
                    else if (type == "PLTE") palette = d.Skip(start).Take(len).ToArray();
                    else if (type == "tRNS") trns = d.Skip(start).Take(len).ToArray();
                    else if (type == "IDAT") idat.Write(d, start, len);
                    else if (type == "IEND") break;
                    pos = start + len + 4;
                }
                if (interlace != 0) return;
                int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : 4;
                int bitsPerPixel = channels * bitDepth;
                int bpp = Math.Max(1, bitsPerPixel / 8);
                int stride = (w * bitsPerPixel + 7) / 8;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                var data = raw.ToArray();
                var prev = new byte[stride];
                var cur = new byte[stride];
                int max = (1 << Math.Min(bitDepth, 8)) - 1;
                for (int y = 0; y < h; y++)
                {
                    int rowStart = y * (stride + 1);
                    if (rowStart + stride >= data.Length) break;
                    int filter = data[rowStart];
                    for (int i = 0; i < stride; i++)
                    {
                        int x = data[rowStart + 1 + i];
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        switch (filter)
                        {
                            case 1: x += a; break;
                            case 2: x += b; break;
                            case 3: x += (a + b) / 2; break;
                            case 4:
                                int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                                x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                                break;
                        }
                        cur[i] = (byte)x;
                    }
                    int outRow = (h - 1 - y) * w;
                    for (int x = 0; x < w; x++)
                    {
                        int Sample(int ch)
                        {
                            if (bitDepth == 16) return cur[(x * channels + ch) * 2];
                            if (bitDepth == 8) return cur[x * channels + ch];
                            int bit = (x * channels + ch) * bitDepth;
                            return (cur[bit >> 3] >> (8 - bitDepth - (bit & 7))) & max;
                        }
                        byte Scale(int v) => bitDepth >= 8 ? (byte)v : (byte)(v * 255 / max);
                        Color32 px;
                        switch (colorType)
                        {
                            case 0: { var g = Scale(Sample(0)); px = new Color32(g, g, g, 255); break; }
                            case 2: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), 255); break;
                            case 3:
                                {
                                    int k = Sample(0);
                                    px = palette != null && k * 3 + 2 < palette.Length
                                        ? new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255)
                                        : new Color32(0, 0, 0, 255);
                                    break;
                                }
                            case 4: { var g = (byte)Sample(0); px = new Color32(g, g, g, (byte)Sample(1)); break; }
                            default: px = new Color32((byte)Sample(0), (byte)Sample(1), (byte)Sample(2), (byte)Sample(3)); break;
                        }
                        pixels[outRow + x] = px;
                    }
                    var t = prev; prev = cur; cur = t;
                }
            }
            catch (Exception) { }
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.LoadImage(data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data, markNonReadable);
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.EncodeToPNG();
        public static byte[] EncodeToJPG(this Texture2D tex) => tex.EncodeToJPG();
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => tex.EncodeToJPG(quality);
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        bool created;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool enableRandomWrite { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;
        /// <summary>
        /// sRGB is fixed to false in this stub; in Unity it depends on the format and on the
        /// read/write mode the texture was created with.
        /// </summary>
        public bool sRGB => false;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
        /// <summary>
        /// readWrite is ignored in this stub, while Unity uses it to choose between linear and sRGB
        /// conversion; enableRandomWrite, antiAliasing and the other settings are only stored.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            w = width; h = height; this.depth = depth; this.format = format;
        }

        public bool Create() { created = true; return true; }
        public bool IsCreated() => created;
        public void Release() { created = false; }
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            var rt = pool.FirstOrDefault(r => r != null && r.w == width && r.h == height && r.depth == depthBuffer && r.format == format);
            if (rt != null) { pool.Remove(rt); return rt; }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public bool packed => false;
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                var center = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(center, size);
            }
        }

        // pivot is given normalized (0..1) and kept in pixels, as Unity's Sprite.pivot is.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, new Vector4(0, 0, 0, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, new Vector4(0, 0, 0, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, new Vector4(0, 0, 0, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, new Vector4(0, 0, 0, 0));
        /// <summary>
        /// extrude and meshType are accepted and dropped in this stub, and no sprite mesh is built;
        /// Unity uses them to generate the sprite's geometry. rect is checked against the texture
        /// size, and pivot is turned from 0..1 into pixels.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            return new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit <= 0 ? 100f : pixelsPerUnit, border = border,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture.name,
            };
        }
    }

    public sealed class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        float[] sampleData;
        float lengthSeconds;
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 2;
        public float length => lengthSeconds;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;
        /// <summary>
        /// loadType is fixed to DecompressOnLoad in this stub; in Unity it reflects how the clip
        /// was imported or created.
        /// </summary>
        public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
        public bool preloadAudioData => true;
        public bool loadInBackground => false;
        public bool ambisonic => false;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            Create(name, lengthSamples, channels, frequency, stream, null, null);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback) =>
            Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, null);
        /// <summary>
        /// stream and both callbacks are ignored in this stub: the clip gets a zeroed buffer of
        /// lengthSamples * channels floats. Unity calls pcmreadercallback to fill a streamed or
        /// procedural clip, and pcmsetpositioncallback when the read position changes.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels in the audio clip must be at least 1");
            if (frequency <= 0) throw new ArgumentException("Frequency in the audio clip must be at least 1");
            return new AudioClip
            {
                name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                lengthSeconds = (float)lengthSamples / frequency, sampleData = new float[(long)lengthSamples * channels],
            };
        }

        // A clip from downloaded bytes: a WAV (RIFF) file gives its real length (data size / byte rate);
        // anything else gives a clip of length 0.
        internal static AudioClip FromBytes(byte[] b, string name)
        {
            var clip = new AudioClip { name = name ?? "" };
            if (b == null || b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return clip;
            int pos = 12, byteRate = 0, blockAlign = 0;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                long size = BitConverter.ToUInt32(b, pos + 4);
                int start = pos + 8;
                if (id == "fmt " && start + 16 <= b.Length)
                {
                    clip.channels = BitConverter.ToUInt16(b, start + 2);
                    clip.frequency = BitConverter.ToInt32(b, start + 4);
                    byteRate = BitConverter.ToInt32(b, start + 8);
                    blockAlign = BitConverter.ToUInt16(b, start + 12);
                }
                else if (id == "data")
                {
                    size = Math.Min(size, b.Length - start);
                    if (byteRate > 0) clip.lengthSeconds = (float)((double)size / byteRate);
                    if (blockAlign > 0) clip.samples = (int)(size / blockAlign);
                    break;
                }
                pos = (int)Math.Min(int.MaxValue, start + size + (size & 1));
            }
            return clip;
        }

        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            Array.Clear(data, 0, data.Length);
            if (sampleData != null)
            {
                long from = (long)offsetSamples * channels;
                for (long i = 0; i < data.Length && from + i < sampleData.Length; i++) data[i] = sampleData[from + i];
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            if (sampleData == null) sampleData = new float[(long)samples * channels];
            long from = (long)offsetSamples * channels;
            for (long i = 0; i < data.Length && from + i < sampleData.Length; i++) sampleData[from + i] = data[i];
            return true;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] raw;
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        internal TextAsset(byte[] bytes, string name) { raw = bytes ?? new byte[0]; this.name = name ?? ""; }
        public string text => content ?? StandIn.Web.Decode(raw, null);
        public byte[] bytes => raw ?? Encoding.UTF8.GetBytes(content);
        public long dataSize => bytes.LongLength;
        public override string ToString() => text;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; } = new Object[0];
    }

    // A plain bundle: bytes that start with Unity's bundle signature make one; its single (main) asset is an
    // inactive, empty GameObject named after the file.
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        GameObject main;
        bool unloaded;

        internal static bool IsBundle(byte[] b)
        {
            if (b == null || b.Length < 8) return false;
            var head = Encoding.ASCII.GetString(b, 0, Math.Min(12, b.Length));
            return head.StartsWith("UnityFS") || head.StartsWith("UnityWeb") || head.StartsWith("UnityRaw") || head.StartsWith("UnityArchive");
        }

        internal static AssetBundle FromBytes(byte[] b, string name)
        {
            if (!IsBundle(b)) return null;
            var bundle = new AssetBundle { name = string.IsNullOrEmpty(name) ? "AssetBundle" : name };
            loaded.Add(bundle);
            return bundle;
        }

        public Object mainAsset
        {
            get
            {
                if (unloaded) return null;
                if (main == null)
                {
                    main = StandIn.Player.MakePrefab(new GameObject(name));
                }
                return main;
            }
        }

        public bool isStreamedSceneAssetBundle => false;

        string AssetPath => "assets/" + name.ToLowerInvariant() + ".prefab";
        public string[] GetAllAssetNames() => unloaded ? new string[0] : new[] { AssetPath };
        public string[] GetAllScenePaths() => new string[0];

        bool Matches(string assetName) =>
            !string.IsNullOrEmpty(assetName) && (string.Equals(assetName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(assetName, AssetPath, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(assetName), name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => !unloaded && Matches(name);

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type)
        {
            if (name == null) throw new NullReferenceException("The input asset name cannot be null.");
            if (unloaded || !Matches(name)) return null;
            var m = mainAsset;
            return type == null || type.IsInstanceOfType(m) ? m : null;
        }

        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets(Type type) => unloaded || !type.IsInstanceOfType(mainAsset) ? new Object[0] : new[] { mainAsset };

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var a = LoadAsset(name, type);
            return new AssetBundleRequest { asset = a, allAssets = a == null ? new Object[0] : new[] { a } };
        }

        public AssetBundleRequest LoadAllAssetsAsync() => LoadAllAssetsAsync(typeof(Object));
        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            var all = LoadAllAssets(type);
            return new AssetBundleRequest { asset = all.FirstOrDefault(), allAssets = all };
        }

        // Unload(true) also destroys what was loaded from the bundle; the bundle object itself is destroyed either way.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloaded) return;
            unloaded = true;
            loaded.Remove(this);
            if (unloadAllLoadedObjects && main != null) DestroyImmediate(main);
            main = null;
            DestroyImmediate(this);
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();

        public static AssetBundle LoadFromMemory(byte[] binary) => LoadFromMemory(binary, 0);
        /// <summary>
        /// The crc is not checked in this stub, and any bytes with a bundle signature load; Unity
        /// verifies a nonzero crc and fails the load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) => FromBytes(binary, "AssetBundle");
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) => LoadFromMemoryAsync(binary);

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0, 0);
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0);
        /// <summary>
        /// crc and offset are ignored in this stub, and the whole file is read from its start;
        /// Unity reads the bundle from the given byte offset and checks a nonzero crc.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) => LoadFromFileAsync(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset) => LoadFromFileAsync(path);
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// Fixed to 2000 here for every shader; Unity takes the render queue from the shader's
        /// Queue tag.
        /// </summary>
        public int renderQueue => 2000;
        public bool isSupported => true;
        public int maximumLOD { get; set; } = -1;

        /// <summary>
        /// Any name gives a shader here, cached per name, so an unknown name never returns null;
        /// Unity returns null when no shader with that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!found.TryGetValue(name, out var s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }

        /// <summary>
        /// IDs are handed out in order of first use, starting at 1, so they are stable only within
        /// one run; the same name always gets the same ID in that run.
        /// </summary>
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name ?? "", out var id)) ids[name ?? ""] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> props = new Dictionary<int, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        int queue = -1;
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");

        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTexId); set => SetTexture(MainTexId, value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public int renderQueue { get => queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; set => queue = value; }
        /// <summary>
        /// Fixed to 1 in this stub; Unity reports the number of passes in the material's shader.
        /// </summary>
        public int passCount => 1;
        public string[] shaderKeywords { get => keywords.ToArray(); set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }

        T Get<T>(int id, T fallback) => props.TryGetValue(id, out var v) && v is T t ? t : fallback;

        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        /// <summary>
        /// This stub answers from values set on this material, plus _Color and _MainTex, which
        /// always count as present; Unity answers from the properties declared by the shader,
        /// whatever has been set.
        /// </summary>
        public bool HasProperty(int nameID) => props.ContainsKey(nameID) || nameID == ColorId || nameID == MainTexId;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => props[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => Get(nameID, new Color(1, 1, 1, 1));
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => props[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => props.TryGetValue(nameID, out var v) ? v is float f ? f : v is int i ? i : 0f : 0f;
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public void SetInt(int nameID, int value) => props[nameID] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => props[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => Get(nameID, new Vector4(0, 0, 0, 0));
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => props[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);
        public void SetTextureOffset(string name, Vector2 value) => props[Shader.PropertyToID(name + "_ST.offset")] = value;
        public Vector2 GetTextureOffset(string name) => Get(Shader.PropertyToID(name + "_ST.offset"), new Vector2(0, 0));
        public void SetTextureScale(string name, Vector2 value) => props[Shader.PropertyToID(name + "_ST.scale")] = value;
        public Vector2 GetTextureScale(string name) => Get(Shader.PropertyToID(name + "_ST.scale"), new Vector2(1, 1));
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public bool SetPass(int pass) => true;

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            foreach (var kv in mat.props) props[kv.Key] = kv.Value;
            keywords.UnionWith(mat.keywords);
            queue = mat.queue;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = value ?? new Vector3[0]; RecalculateBounds(); } }
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
        public int vertexCount => verts.Length;
        public int subMeshCount { get; set; } = 1;
        public bool isReadable => true;

        public Mesh() { }

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
            normals = new Vector3[0]; tangents = new Vector4[0]; colors = new Color[0]; bounds = default;
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            var t = triangles ?? new int[0];
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                int a = t[i], b = t[i + 1], c = t[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                var face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }

        /// <summary>
        /// This stub leaves tangents as they were; Unity computes tangents from the normals and the
        /// first UV channel.
        /// </summary>
        public void RecalculateTangents() { }
        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices?.ToArray();
        /// <summary>
        /// The submesh index is ignored in this stub: the whole triangles array is replaced, and
        /// subMeshCount is untouched; Unity sets the triangle list of that one submesh only.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) => this.triangles = triangles ?? new int[0];
        public void SetTriangles(List<int> triangles, int submesh) => this.triangles = triangles?.ToArray() ?? new int[0];
        public int[] GetTriangles(int submesh) => (int[])triangles.Clone();
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs?.ToArray(); else uv2 = uvs?.ToArray(); }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
        public int lineHeight => (int)Math.Round(fontSize * 1.15);
        public int ascent => fontSize;
        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) => new Font(fontnames?.FirstOrDefault() ?? "") { fontSize = size, fontNames = fontnames };
        /// <summary>
        /// Fixed to one name in this stub; Unity lists the fonts installed on the machine.
        /// </summary>
        public static string[] GetOSInstalledFontNames() => new[] { "Arial" };
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        /// <summary>
        /// Always true in this stub; Unity reports whether the font can render that character.
        /// </summary>
        public bool HasCharacter(char c) => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // Resources.Load gives what the host registered under the path (scenes and prefabs are not on disk here), else null.
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string Key(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        public static void StandInRegister(string path, Object obj)
        {
            if (obj == null) registered.Remove(Key(path));
            else registered[Key(path)] = obj;
        }

        public static void StandInClear() => registered.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!registered.TryGetValue(Key(path), out var o) || o == null) return null;
            if (systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(o)) return null;
            return o;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var k = Key(path);
            return registered.Where(kv => (k.Length == 0 || string.Equals(kv.Key, k, StringComparison.OrdinalIgnoreCase)
                    || kv.Key.StartsWith(k + "/", StringComparison.OrdinalIgnoreCase))
                    && kv.Value != null && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(kv.Value)))
                .Select(kv => kv.Value).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Each Blit overload does nothing in this stub, so dest keeps its contents; in Unity, Blit
        /// draws source into dest, through mat when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) { }
        /// <summary>
        /// This stub copies nothing, so dst is left unchanged; Unity copies the texels of src into
        /// dst.
        /// </summary>
        public static void CopyTexture(Texture src, Texture dst) { }
    }

    public sealed class ComputeShader : Object
    {
        readonly List<string> kernels = new List<string>();

        /// <summary>
        /// An unknown name is added and given the next index, starting at 0, so this never fails;
        /// Unity throws when the shader has no kernel with that name.
        /// </summary>
        public int FindKernel(string name)
        {
            int i = kernels.IndexOf(name);
            if (i < 0) { kernels.Add(name); i = kernels.Count - 1; }
            return i;
        }

        /// <summary>
        /// Always true in this stub; Unity returns false when the shader has no kernel with that
        /// name.
        /// </summary>
        public bool HasKernel(string name) => true;
        public void SetFloat(string name, float val) { }
        public void SetFloat(int nameID, float val) { }
        public void SetInt(string name, int val) { }
        public void SetInt(int nameID, int val) { }
        public void SetBool(string name, bool val) { }
        public void SetFloats(string name, params float[] values) { }
        public void SetInts(string name, params int[] values) { }
        public void SetVector(string name, Vector4 val) { }
        public void SetTexture(int kernelIndex, string name, Texture texture) { }
        public void SetTexture(int kernelIndex, int nameID, Texture texture) { }
        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) { }
        public void SetBuffer(int kernelIndex, int nameID, ComputeBuffer buffer) { }
        // Nothing runs on a GPU here: a dispatch leaves the buffers as they were.
        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) { }
    }

    // A plain holder: SetData/GetData copy into and out of count * stride bytes; the counter is kept for CopyCount.
    public sealed class ComputeBuffer : IDisposable
    {
        byte[] store;
        uint counter;
        public int count { get; }
        public int stride { get; }
        public ComputeBufferType bufferType { get; }
        public string name { get; set; }

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default) { }
        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            if (count <= 0) throw new ArgumentException("Attempting to create a zero length compute buffer", nameof(count));
            if (stride <= 0) throw new ArgumentException("Attempting to create a compute buffer with a stride of zero", nameof(stride));
            this.count = count; this.stride = stride; bufferType = type;
            store = new byte[(long)count * stride];
        }

        static int ElementSize(Array a) => a.GetType().GetElementType().IsPrimitive ? Buffer.ByteLength(a) / Math.Max(1, a.Length) : Marshal.SizeOf(a.GetType().GetElementType());

        static void Copy(Array managed, int managedStart, byte[] bytes, long byteStart, int elements, bool toBytes)
        {
            if (managed == null || elements <= 0) return;
            int size = ElementSize(managed);
            long n = Math.Min((long)elements * size, Math.Min((long)(managed.Length - managedStart) * size, bytes.Length - byteStart));
            if (n <= 0) return;
            var handle = GCHandle.Alloc(managed, GCHandleType.Pinned);
            try
            {
                var ptr = IntPtr.Add(handle.AddrOfPinnedObject(), managedStart * size);
                if (toBytes) Marshal.Copy(ptr, bytes, (int)byteStart, (int)n);
                else Marshal.Copy(bytes, (int)byteStart, ptr, (int)n);
            }
            finally { handle.Free(); }
        }

        void Check() { if (store == null) throw new ObjectDisposedException(nameof(ComputeBuffer)); }

        public void SetData(Array data) { Check(); Copy(data, 0, store, 0, data?.Length ?? 0, true); }
        public void SetData<T>(List<T> data) where T : struct => SetData(data?.ToArray());
        public void SetData(Array data, int managedBufferStartIndex, int computeBufferStartIndex, int count)
        {
            Check();
            Copy(data, managedBufferStartIndex, store, (long)computeBufferStartIndex * stride, count, true);
        }

        public void GetData(Array data) { Check(); Copy(data, 0, store, 0, data?.Length ?? 0, false); }
        public void GetData(Array data, int managedBufferStartIndex, int computeBufferStartIndex, int count)
        {
            Check();
            Copy(data, managedBufferStartIndex, store, (long)computeBufferStartIndex * stride, count, false);
        }

        public void SetCounterValue(uint counterValue) => counter = counterValue;

        public static void CopyCount(ComputeBuffer src, ComputeBuffer dst, int dstOffsetBytes)
        {
            dst.Check();
            var b = BitConverter.GetBytes(src.counter);
            Array.Copy(b, 0, dst.store, dstOffsetBytes, Math.Min(4, dst.store.Length - dstOffsetBytes));
        }

        public bool IsValid() => store != null;
        public void Release() => store = null;
        public void Dispose() => Release();
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static int masterTextureLimit { get; set; }
        /// <summary>
        /// These six names are fixed in this stub; Unity lists the quality levels defined in the
        /// project's settings.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 5;
        public static int GetQualityLevel() => level;
        /// <summary>
        /// Any index is stored as given, with no range check; Unity ignores an index outside the
        /// range of the quality levels.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }
}
