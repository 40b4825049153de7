// Stand-in for the engine's UnityEngine.Ray.
namespace UnityEngine {
	public struct Ray {
		/// <summary>
		/// Unity's Ray normalizes the direction it is given, while this stub stores it unchanged.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 origin { get; set; }

		public Vector3 direction { get; set; }
	}
}
