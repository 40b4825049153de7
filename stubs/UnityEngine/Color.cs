// Stand-in for the engine's UnityEngine.Color: a colour's red, green, blue and alpha.
namespace UnityEngine {
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color white {
			get { return new Color { r = 1f, g = 1f, b = 1f, a = 1f }; }
		}

		public static Color black {
			get { return new Color { a = 1f }; }
		}

		public static Color blue {
			get { return new Color { b = 1f, a = 1f }; }
		}
	}
}
