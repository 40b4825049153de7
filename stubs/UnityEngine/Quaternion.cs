// Stand-in for the engine's UnityEngine.Quaternion: a rotation, which turns vectors and other
// rotations.
using System;

namespace UnityEngine {
	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion(0f, 0f, 0f, 1f);

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>The rotation of the angle (in degrees) about the axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double half = angle * Mathf.Deg2Rad * 0.5;
			Vector3 imaginary = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(imaginary.x, imaginary.y, imaginary.z, (float)Math.Cos(half));
		}

		/// <summary>The rotation that turns the forward axis (z) toward the direction, its up axis (y) kept upward.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 direction = forward.normalized;
			float yaw = (float)Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Asin(direction.y) * Mathf.Rad2Deg;
			return Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		}

		public static Quaternion Inverse(Quaternion rotation) {
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			Vector3 imaginary = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 twice = Vector3.Cross(imaginary, point) * 2f;
			return point + twice * rotation.w + Vector3.Cross(imaginary, twice);
		}
	}
}
