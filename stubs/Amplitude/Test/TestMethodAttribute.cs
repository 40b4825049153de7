// Stand-in for the framework's TestMethodAttribute: marks a static method of the game as one of its
// own tests, under a path that groups the tests and a scope that says what the test needs to run.
using System;

namespace Amplitude.Test {
	[AttributeUsage(AttributeTargets.Method)]
	public class TestMethodAttribute : Attribute {
		public TestMethodAttribute(string path, Scope scope) {
		}

		public enum Scope {
		}
	}
}
