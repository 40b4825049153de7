// Stand-in for the engine's UnityEngine.Vector3.
namespace UnityEngine {
	public struct Vector3 {
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 difference = a - b;
			return (float)System.Math.Sqrt(difference.x * difference.x + difference.y * difference.y + difference.z * difference.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return string.Format("({0}, {1}, {2})", this.x, this.y, this.z);
		}
	}
}
