/*
 * Builds new ARGB32 textures with mipmaps: a copy of a texture with one exact gray made
 * transparent, a blank texture of a single alpha, and a grayscale copy. Each method writes its
 * pixels and then calls Apply so the changes take effect.
 */
using System;
using UnityEngine;

public class TextureUtil
{

	public TextureUtil()
	{
	}

	/// <summary>
	///  克隆纹理,调整纹理透明
	/// </summary>
	/// <param name="source">Source.</param>
	public static Texture2D CloneTextureWithAlpha(Texture2D source)
	{
		if (source == null)
			return null;
		Texture2D t = new Texture2D(source.width, source.height, TextureFormat.ARGB32, true);
		// Copies each mip level of the source, and the source must be readable for GetPixels32 to
		// succeed.
		for (int count = source.mipmapCount, i = 0; i < count; i++)
		{
			Color32[] color = source.GetPixels32(i);
			Color32[] dc = new Color32[color.Length];

			for (int j = 0; j < color.Length; j++)
			{
				dc[j] = color[j];
				// Only pixels exactly equal to RGB 205 with alpha 255 or 205 become fully
				// transparent; all others keep their color and alpha.
				if (dc[j].Equals(new Color32(205, 205, 205, 255)) ||   //过滤灰色
					dc[j].Equals(new Color32(205, 205, 205, 205)))     //过滤灰色半透明
				{
					dc[j].a = 0;
				}
				else
				{
					dc[j].a = color[j].a;
				}
			}
			t.SetPixels32(dc, i);
		}
		t.Apply();
		return t;
	}

	public static Texture2D CreateTextureByAlpha(int width, int height, byte alpha)
	{
		Texture2D t = new Texture2D(width, height, TextureFormat.ARGB32, true);
		Color32[] color = t.GetPixels32(0);
		Color32[] dc = new Color32[color.Length];
		// dc starts zeroed, so every pixel is black with only its alpha set; the earlier
		// GetPixels32 call serves only to give the pixel count.
		for (int i = 0; i < color.Length; i++)
		{
		    dc[i].a = alpha;
		}
		t.SetPixels32 (dc, 0);
		t.Apply();
		return t;
	}

	/// <summary>
	/// Unlike CloneTextureWithAlpha, this method has no null guard. It reads and writes only mip
	/// level 0, and Apply rebuilds the lower mips from that level.
	/// </summary>
	public static Texture2D MakeTextureToGray(Texture2D texture)
	{
		Texture2D t = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, true);
		Color[] color = texture.GetPixels();
		for(int i = 0;i < color.Length;i ++)
		{
			float grayColor = color[i].grayscale;
			color[i] = new Color(grayColor, grayColor, grayColor, color[i].a);
		}
		t.SetPixels(color);
		t.Apply ();
		return t;
	}
}
