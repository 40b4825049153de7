// Stand-in for the engine's UnityEngine.Transform: keeps the position and facing it is given.
namespace UnityEngine {
	public class Transform : Component {
		public Vector3 position { get; set; }

		public Vector3 forward { get; set; } = new Vector3(0f, 0f, 1f);
	}
}
