// Stand-in for the framework's Path: data paths are relative to the folder the program runs from.
using System;

namespace Amplitude.Unity.Framework {
	public static class Path {
		public static string GetFullPath(string path) {
			return System.IO.Path.Combine(AppContext.BaseDirectory, path);
		}
	}
}
