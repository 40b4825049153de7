// Stand-in for the framework's Amplitude.Diagnostics: writes each log line to the standard error.
using System;

namespace Amplitude {
	public static class Diagnostics {
		public static void Log(string format, params object[] args) {
			Diagnostics.Write(string.Empty, format, args);
		}

		public static void LogWarning(string format, params object[] args) {
			Diagnostics.Write("Warning: ", format, args);
		}

		public static void LogError(string format, params object[] args) {
			Diagnostics.Write("Error: ", format, args);
		}

		public static void Assert(bool condition, string format, params object[] args) {
			if (!condition) {
				Diagnostics.Write("Assertion: ", format, args);
			}
		}

		private static void Write(string level, string format, object[] args) {
			Console.Error.WriteLine(level + (args == null || args.Length == 0 ? format : string.Format(format, args)));
		}
	}
}
