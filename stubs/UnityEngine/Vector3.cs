// Stand-in for the engine's UnityEngine.Vector3.
namespace UnityEngine {
	public struct Vector3 {
		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 up = new Vector3(0f, 1f, 0f);
		public static readonly Vector3 right = new Vector3(1f, 0f, 0f);
		public static readonly Vector3 left = new Vector3(-1f, 0f, 0f);

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude {
			get { return (float)System.Math.Sqrt(Vector3.Dot(this, this)); }
		}

		/// <summary>The vector of length 1 in its direction (zero for zero).</summary>
		public Vector3 normalized {
			// Unity returns zero for any vector shorter than 1e-5, while here only an exact zero
			// does, so tiny vectors are still scaled to length 1.
			get { return this.magnitude > 0f ? this * (1f / this.magnitude) : Vector3.zero; }
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 Normalize(Vector3 value) {
			return value.normalized;
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>The angle between the two, in degrees.</summary>
		public static float Angle(Vector3 from, Vector3 to) {
			// If either vector is zero, the dot product of the normalized vectors is 0 and this
			// returns 90 degrees, where Unity returns 0.
			return (float)System.Math.Acos(Mathf.Clamp(Vector3.Dot(from.normalized, to.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		/// <summary>The point a fraction t (clamped to 0..1) of the way from a to b.</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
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

		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}

		public override string ToString() {
			return string.Format("({0}, {1}, {2})", this.x, this.y, this.z);
		}
	}
}
