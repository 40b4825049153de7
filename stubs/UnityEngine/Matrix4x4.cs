// Stand-in for the engine's UnityEngine.Matrix4x4: four columns.
namespace UnityEngine {
	public struct Matrix4x4 {
		/// <summary>
		/// Unity's Matrix4x4 exposes m00 to m33 and GetColumn rather than these column fields.
		/// </summary>
		public Vector4 column0;
		public Vector4 column1;
		public Vector4 column2;
		public Vector4 column3;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3) {
			this.column0 = column0;
			this.column1 = column1;
			this.column2 = column2;
			this.column3 = column3;
		}
	}
}
