// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (Unity engine): sizes and an in-memory pixel array; nothing is uploaded or drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        // Row by row from the bottom-left corner, as Unity orders pixels. Made when first needed.
        private Color[] m_Pixels;

        public Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and mip chain are ignored: pixels are always kept as Color, and EncodeToPNG
        /// always writes 8-bit RGBA.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
        }

        private Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
                {
                    m_Pixels = new Color[m_Width * m_Height];
                }
                return m_Pixels;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            Pixels[y * m_Width + x] = color;
        }

        /// <summary>
        /// Unity's Apply uploads the pixels to the GPU; this one does nothing. Reads use the pixel
        /// array directly, so calling it changes nothing.
        /// </summary>
        public void Apply()
        {
        }

        // Copies from RenderTexture.active. Nothing is ever drawn into a render texture, so the
        // region takes the colour it was last cleared to (the rendering camera's background).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture active = RenderTexture.active;
            Color fill = active != null ? active.clearColor : new Color(0f, 0f, 0f, 1f);
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    SetPixel(destX + x, destY + y, fill);
                }
            }
        }

        // A real PNG (8-bit RGBA) of the pixel array.
        public byte[] EncodeToPNG()
        {
            Color[] pixels = Pixels;
            int w = m_Width;
            int h = m_Height;
            byte[] raw = new byte[h * (1 + w * 4)];
            int p = 0;
            // PNG rows go from the top; Unity's pixel rows go from the bottom.
            for (int y = h - 1; y >= 0; y--)
            {
                raw[p++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    raw[p++] = ToByte(c.r);
                    raw[p++] = ToByte(c.g);
                    raw[p++] = ToByte(c.b);
                    raw[p++] = ToByte(c.a);
                }
            }

            byte[] compressed;
            using (MemoryStream zipped = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
                {
                    z.Write(raw, 0, raw.Length);
                }
                compressed = zipped.ToArray();
            }

            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)w);
                WriteBigEndian(header, 4, (uint)h);
                header[8] = 8;   // bit depth
                header[9] = 6;   // colour type: RGBA
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static byte ToByte(float v)
        {
            if (v <= 0f)
            {
                return 0;
            }
            if (v >= 1f)
            {
                return 255;
            }
            return (byte)Math.Round(v * 255f);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            stream.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            stream.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < data.Length; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() : this(256, 256, 0)
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        // The texture Texture2D.ReadPixels reads from.
        public static RenderTexture active { get; set; }

        // What a Camera last cleared it to (Camera.Render), since nothing else is drawn.
        internal Color clearColor = new Color(0f, 0f, 0f, 1f);
    }
}
