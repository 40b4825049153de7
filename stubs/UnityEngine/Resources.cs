// Stand-in for the engine's UnityEngine.Resources: loads a PNG image from Public/Resources beside
// the program, reading its size from the image header.
using System;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Public", "Resources", path + ".png");
			if (!typeof(T).IsAssignableFrom(typeof(Texture2D)) || !File.Exists(file)) {
				return null;
			}
			byte[] header = new byte[24];
			using (FileStream stream = File.OpenRead(file)) {
				stream.ReadExactly(header, 0, header.Length);
			}
			// The width and height are big-endian integers at bytes 16 and 20 of the IHDR chunk.
			Func<int, int> bigEndian = offset => header[offset] << 24 | header[offset + 1] << 16 | header[offset + 2] << 8 | header[offset + 3];
			return new Texture2D(bigEndian(16), bigEndian(20)) as T;
		}
	}
}
