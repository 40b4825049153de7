// Stand-in for the test automation framework's log of the build server: each line goes to the
// standard output.
using System;

namespace Cyrotor.Test {
	public static class Jenkins {
		public static void Log(string format, params object[] args) {
			Console.WriteLine("[Jenkins] " + (args.Length == 0 ? format : string.Format(format, args)));
		}
	}
}
