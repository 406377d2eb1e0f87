// Stand-in for Unity's Texture, Texture2D and TextureFormat: a texture keeps its size, format and pixels; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36, BGRA32 = 37
	}

	public class Texture : Object
	{
		internal int w = 1, h = 1;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		TextureFormat fmt;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = Math.Max(width, 1); h = Math.Max(height, 1); fmt = format;
		}

		public TextureFormat format { get { return fmt; } }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			if (pixels == null) pixels = new Color32[w * h];
			pixels[y * w + x] = color;
		}
		public Color GetPixel(int x, int y)
		{
			if (pixels == null) return new Color(0, 0, 0, 0);
			x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
			return pixels[y * w + x];
		}
		// Uploading to the graphics card: nothing to do here.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		// Compression changes the format only (DXT1 without alpha, DXT5 with).
		public void Compress(bool highQuality)
		{
			fmt = fmt == TextureFormat.RGB24 || fmt == TextureFormat.RGB565 || fmt == TextureFormat.DXT1 ? TextureFormat.DXT1 : TextureFormat.DXT5;
		}
	}
}
