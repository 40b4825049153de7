// Stand-in for the engine's UnityEngine.Camera: nothing is rendered; the camera's matrix and rays
// come from the position and facing of its transform.
namespace UnityEngine {
	public class Camera : Behaviour {
		public Matrix4x4 cameraToWorldMatrix {
			get {
				Vector3 position = this.transform.position;
				return new Matrix4x4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(position.x, position.y, position.z, 1f));
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(this.transform.position, this.transform.forward);
		}
	}
}
