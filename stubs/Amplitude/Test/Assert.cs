// Stand-in for the framework's test assertions: Fail throws, which fails the test that called it.
using System;

namespace Amplitude.Test {
	public static class Assert {
		public static void Fail(string format, params object[] args) {
			throw new InvalidOperationException("Test failed: " + (args.Length == 0 ? format : string.Format(format, args)));
		}
	}
}
