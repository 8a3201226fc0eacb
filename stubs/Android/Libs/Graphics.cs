// Stand-in for Android's android.graphics (Color, Bitmap, BitmapFactory, Canvas, Point, Typeface) and
// android.graphics.drawable.Drawable: plain values; nothing is drawn.
using System;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		public byte A, R, G, B;

		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) { R = (byte) r; G = (byte) g; B = (byte) b; A = (byte) a; }

		public static Color Transparent => new Color (0, 0, 0, 0);
		public static Color White => new Color (255, 255, 255);
		public static Color Gray => new Color (0x88, 0x88, 0x88);
		public static Color Red => new Color (255, 0, 0);

		// "#RRGGBB" or "#AARRGGBB", as android.graphics.Color.parseColor.
		public static Color ParseColor (string colorString)
		{
			// Only the hex forms are read here, so names such as "red" throw, though Android's
			// parseColor accepts them.
			if (colorString == null || !colorString.StartsWith ("#") || (colorString.Length != 7 && colorString.Length != 9))
				throw new ArgumentException ("Unknown color: " + colorString);
			uint v = uint.Parse (colorString.Substring (1), NumberStyles.HexNumber);
			if (colorString.Length == 7)
				v |= 0xFF000000;
			return new Color ((int) (v >> 16) & 0xFF, (int) (v >> 8) & 0xFF, (int) v & 0xFF, (int) (v >> 24));
		}

		public bool Equals (Color other) => A == other.A && R == other.R && G == other.G && B == other.B;
		public override bool Equals (object obj) => obj is Color c && Equals (c);
		public override int GetHashCode () => (A << 24) | (R << 16) | (G << 8) | B;
		public static bool operator == (Color a, Color b) => a.Equals (b);
		public static bool operator != (Color a, Color b) => !a.Equals (b);
		public override string ToString () => A == 255 ? $"#{R:x2}{G:x2}{B:x2}" : $"#{A:x2}{R:x2}{G:x2}{B:x2}";
	}

	public partial class Bitmap : Java.Lang.Object
	{
		public byte[] Data { get; }
		public Bitmap (byte[] data) { Data = data; }

		public sealed class Config : Java.Lang.Object
		{
			Config () { }
			public static Config Argb8888 { get; } = new Config ();
			public static Config Rgb565 { get; } = new Config ();
		}
	}

	public static class BitmapFactory
	{
		// Keeps the bytes; there is no decoder.
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length)
		{
			// Any non-empty input gives a Bitmap here, whereas Android returns null when the bytes
			// are not a decodable image.
			if (data == null || length <= 0)
				return null;
			byte[] copy = new byte[length];
			Array.Copy (data, offset, copy, 0, length);
			return new Bitmap (copy);
		}
	}

	public partial class Canvas : Java.Lang.Object
	{
	}

	public partial class Point : Java.Lang.Object
	{
		public int X;
		public int Y;
		public Point () { }
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
	}

	public partial class Typeface : Java.Lang.Object
	{
	}
}

namespace Android.Graphics.Drawables
{
	// A drawable resource or colour; Name says which (for the device and tests to read).
	public partial class Drawable : Java.Lang.Object
	{
		public Drawable () { }
		public Drawable (string name) { Name = name; }
		public string Name { get; }
		public override string ToString () => Name ?? base.ToString ();
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	// The code only imports this namespace.
	internal static class NamespaceMarker { }
}
