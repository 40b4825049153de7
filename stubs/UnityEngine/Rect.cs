// Stand-in for the engine's UnityEngine.Rect: a rectangle's corner and size.
namespace UnityEngine {
	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center {
			get { return new Vector2(this.x + this.width / 2f, this.y + this.height / 2f); }
		}

		public bool Contains(Vector2 point) {
			return point.x >= this.x && point.x < this.x + this.width && point.y >= this.y && point.y < this.y + this.height;
		}
	}
}
