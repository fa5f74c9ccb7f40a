/*
 * Static helpers between CocosSharp and Xamarin.Forms: system-font labels, sprite frame lookup,
 * image file names, colour conversion and plain buttons.
 */
using CocosSharp;
using System;

namespace HexWar_N2.Shared
{
	class CocosHelper
	{
		public static CCSpriteSheet spriteSheet;

		public static CCLabel createLabel(string txt, float size)
		{
			return new CCLabel(txt, "", size, CCLabelFormat.SystemFont);
		}

		public static CCSpriteFrame getFrame(string str)
		{
			// spriteSheet must be assigned first. This returns the first frame whose texture file
			// name starts with str, or null if none does.
			return spriteSheet.Frames.Find(x => x.TextureFilename.StartsWith(str));
		}

		/* Faz a conversão do windows phone para o android */
		public static string GetImageSource(string src)
		{
			return src + ".png";
		}

		public static Xamarin.Forms.Color ConvertColor(CCColor3B color)
		{
			// Scales each 0–255 byte channel to the 0–1 range.
			return new Xamarin.Forms.Color(color.R / 255.0F, color.G / 255.0F, color.B / 255.0F);
		}

		public static Xamarin.Forms.Button CreateButton(string text)
		{
			return new Xamarin.Forms.Button { Text = text };
		}
	}

	public class MyImages
	{
	}
}
