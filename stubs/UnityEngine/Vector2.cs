// Stand-in for the engine's UnityEngine.Vector2: a point or a move on the screen.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
}
