// Stand-in for Unity's UnityEngine.Color, Color32 and Rect (plain values).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white => new Color(1, 1, 1);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color magenta => new Color(1, 0, 1);
		/// <summary>
		/// Channels compare exactly here; Unity compares colors with a small tolerance.
		/// </summary>
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object o) => o is Color c && c == this;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		static byte B(float f) => (byte)MathF.Round(Mathf.Clamp01(f) * 255);
	}

	[Serializable]
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
