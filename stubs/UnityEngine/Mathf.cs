// Stand-in for the engine's UnityEngine.Mathf: the float helpers that the game uses.
namespace UnityEngine {
	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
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
	}
}
