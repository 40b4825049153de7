// Stand-in for the engine's UnityEngine.Texture2D.
namespace UnityEngine {
	public class Texture2D : Texture {
		/// <summary>
		/// Holds a size only, with no white pixels.
		/// </summary>
		public static readonly Texture2D whiteTexture = new Texture2D(4, 4);

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}
}
