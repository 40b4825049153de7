// Stand-in for the framework's test assertions: Fail throws, which fails the test that called it;
// so does a null value where one is needed.
using System;

namespace Amplitude.Test {
	public static class Assert {
		public static void IsNotNull(object value) {
			if (value == null) {
				Assert.Fail("A value is null.");
			}
		}

		public static void Fail(string format, params object[] args) {
			throw new InvalidOperationException("Test failed: " + (args.Length == 0 ? format : string.Format(format, args)));
		}
	}
}
