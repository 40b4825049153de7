// Stand-in for the engine's UnityEngine.Texture: the size of an image; nothing is drawn.
namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }

		public int height { get; protected set; }
	}
}
