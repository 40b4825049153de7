// Stand-in for the framework's HxGlobalShaderState: sets the engine's shader globals.
using UnityEngine;

namespace Amplitude.Unity.Graphics {
	public static class HxGlobalShaderState {
		public static int PropertyToId(string name) {
			return Shader.PropertyToID(name);
		}

		public static void SetGlobalVector(int nameID, Vector4 value) {
			Shader.SetGlobalVector(nameID, value);
		}
	}
}
