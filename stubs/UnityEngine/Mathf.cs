// Stand-in for the engine's UnityEngine.Mathf: the float helpers that the game uses.
namespace UnityEngine {
	public static class Mathf {
		public const float Deg2Rad = (float)(System.Math.PI / 180.0);

		public const float Rad2Deg = (float)(180.0 / System.Math.PI);

		public static float Cos(float radians) {
			return (float)System.Math.Cos(radians);
		}

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Sin(float radians) {
			return (float)System.Math.Sin(radians);
		}

		public static float Round(float value) {
			return (float)System.Math.Round(value, System.MidpointRounding.ToEven);
		}

		public static int RoundToInt(float value) {
			return (int)System.Math.Round(value, System.MidpointRounding.ToEven);
		}

		public static int FloorToInt(float value) {
			return (int)System.Math.Floor(value);
		}

		public static int CeilToInt(float value) {
			return (int)System.Math.Ceiling(value);
		}

		public static float Sign(float value) {
			return value >= 0f ? 1f : -1f;
		}

		public static float Abs(float value) {
			return System.Math.Abs(value);
		}

		public static int Min(int a, int b) {
			return System.Math.Min(a, b);
		}

		/// <summary>
		/// In this stub an empty array throws InvalidOperationException from Enumerable.Min, where
		/// Unity returns 0; Max below behaves the same way.
		/// </summary>
		public static float Min(params float[] values) {
			return System.Linq.Enumerable.Min(values);
		}

		public static float Max(params float[] values) {
			return System.Linq.Enumerable.Max(values);
		}

		/// <summary>The value a fraction t (clamped to 0..1) of the way from a to b.</summary>
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		}
	}
}
