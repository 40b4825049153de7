// Stand-in for the engine's UnityEngine.Bounds: an axis-aligned box, its center and size, and where
// a ray enters it.
using System;

namespace UnityEngine {
	public struct Bounds {
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 center { get; set; }

		public Vector3 size { get; set; }

		public Vector3 extents {
			get { return this.size * 0.5f; }
		}

		/// <summary>Whether the ray meets the box, and how far along it (0 from inside).</summary>
		public bool IntersectRay(Ray ray, out float distance) {
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { this.center.x - this.extents.x, this.center.y - this.extents.y, this.center.z - this.extents.z };
			float[] high = { this.center.x + this.extents.x, this.center.y + this.extents.y, this.center.z + this.extents.z };
			float near = 0f;
			float far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				if (direction[axis] == 0f) {
					far = origin[axis] < low[axis] || origin[axis] > high[axis] ? -1f : far;
					continue;
				}
				float entry = (low[axis] - origin[axis]) / direction[axis];
				float exit = (high[axis] - origin[axis]) / direction[axis];
				near = Math.Max(near, Math.Min(entry, exit));
				far = Math.Min(far, Math.Max(entry, exit));
			}
			distance = near;
			return far >= near;
		}
	}
}
