// Stand-in for the test automation framework's FunctionalTestMethodAttribute: marks a static
// method of the game that returns a coroutine as a functional test, in a group of tests.
using System;

namespace Cyrotor.Test {
	[AttributeUsage(AttributeTargets.Method)]
	public class FunctionalTestMethodAttribute : Attribute {
		public FunctionalTestMethodAttribute(string group) {
		}
	}
}
