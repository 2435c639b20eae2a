// Stand-in for Unity's Texture2D: a plain pixel buffer (rows from the bottom, as Unity keeps them) whose image side
// decodes PNG and JPG and encodes them through SkiaSharp.
using SkiaSharp;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		public void Apply() { }

		// Replaces the size and pixels with the decoded image; false when the bytes are not an image.
		public bool LoadImage(byte[] data)
		{
			using (SKCodec codec = SKCodec.Create(new SKMemoryStream(data)))
			{
				if (codec == null) return false;
				using SKBitmap bitmap = SKBitmap.Decode(codec);
				Resize(bitmap.Width, bitmap.Height);
				SKColor[] colors = bitmap.Pixels;
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						SKColor c = colors[(height - 1 - y) * width + x];
						pixels[y * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
					}
				return true;
			}
		}

		public byte[] EncodeToPNG() { return Encode(SKEncodedImageFormat.Png, 100); }

		public byte[] EncodeToJPG(int quality) { return Encode(SKEncodedImageFormat.Jpeg, quality); }

		byte[] Encode(SKEncodedImageFormat format, int quality)
		{
			using (SKBitmap bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul))
			{
				SKColor[] colors = new SKColor[width * height];
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						colors[(height - 1 - y) * width + x] = new SKColor(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
					}
				bitmap.Pixels = colors;
				using (SKData data = bitmap.Encode(format, quality)) return data.ToArray();
			}
		}

		static byte Byte(float v) { return (byte)Mathf.Clamp(Mathf.RoundToInt(v * 255), 0, 255); }
	}
}
