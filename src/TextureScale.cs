using UnityEngine;

/// <summary>
/// Resizes a texture in place: each new pixel blends the four source pixels around the point it maps to.
/// </summary>
public static class TextureScale
{
	public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
	{
		Color[] source = texture.GetPixels();
		int width = texture.width, height = texture.height;
		Color[] result = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0, height - 1);
			int y0 = (int)sy, y1 = Mathf.Min(y0 + 1, height - 1);
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0, width - 1);
				int x0 = (int)sx, x1 = Mathf.Min(x0 + 1, width - 1);
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], sx - x0);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], sx - x0);
				result[y * newWidth + x] = Color.Lerp(bottom, top, sy - y0);
			}
		}
		texture.Resize(newWidth, newHeight);
		texture.SetPixels(result);
		texture.Apply();
	}
}
