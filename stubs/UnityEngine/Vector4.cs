// Stand-in for the engine's UnityEngine.Vector4.
namespace UnityEngine {
	public struct Vector4 {
		public static readonly Vector4 zero = new Vector4(0f, 0f, 0f, 0f);

		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static implicit operator Vector4(Vector3 v) {
			return new Vector4(v.x, v.y, v.z, 0f);
		}

		/// <summary>
		/// Prints components with default float formatting; Unity rounds each to fixed decimals.
		/// </summary>
		public override string ToString() {
			return string.Format("({0}, {1}, {2}, {3})", this.x, this.y, this.z, this.w);
		}
	}
}
