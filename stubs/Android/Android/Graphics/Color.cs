// Stand-in for Mono.Android: Android.Graphics.Color (a colour from red, green, blue and alpha).
namespace Android.Graphics
{
	public struct Color
	{
		public Color (int r, int g, int b, int a)
		{
			R = (byte) r;
			G = (byte) g;
			B = (byte) b;
			A = (byte) a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }
	}
}
