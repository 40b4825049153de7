// Stand-in for the engine's UnityEngine.Shader: the shader globals are kept by property id.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Shader {
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		private static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

		public static int PropertyToID(string name) {
			int id;
			if (!Shader.ids.TryGetValue(name, out id)) {
				id = Shader.ids.Count;
				Shader.ids.Add(name, id);
			}
			return id;
		}

		public static void SetGlobalMatrix(int nameID, Matrix4x4 value) {
			// Only stored here, for GetGlobalVector to read back; the engine also passes global
			// values to its shaders.
			Shader.globals[nameID] = value;
		}

		public static void SetGlobalVector(int nameID, Vector4 value) {
			Shader.globals[nameID] = value;
		}

		public static Vector4 GetGlobalVector(string name) {
			object value;
			return Shader.globals.TryGetValue(Shader.PropertyToID(name), out value) ? (Vector4)value : Vector4.zero;
		}
	}
}
