// Stand-in for Unity's textures: pixels in memory, PNG/JPEG through StbImageSharp and StbImageWriteSharp.
// The frame buffer is blank (there is no renderer), so ReadPixels reads black.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// Pixels live only in memory: Apply does nothing, where Unity uploads them to the GPU, and
	/// out-of-range GetPixel reads clamp to the edge whatever the wrap mode.
	/// </summary>
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format { get { return TextureFormat.ARGB32; } }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color;
		}

		public void Apply() { }

		// Reads a block of the (blank) frame buffer into the texture at destX, destY.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try {
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch (Exception) {
				return false;
			}
			width = image.Width;
			height = image.Height;
			m_pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int i = ((height - 1 - y) * width + x) * 4;
					m_pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = m_pixels[y * width + x];
					int i = ((height - 1 - y) * width + x) * 4;
					data[i] = (byte)(Mathf.Clamp01(c.r) * 255);
					data[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
					data[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255);
					data[i + 3] = (byte)(Mathf.Clamp01(c.a) * 255);
				}
			using (MemoryStream stream = new MemoryStream()) {
				new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}
}
