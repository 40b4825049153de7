// Stand-in for the framework's UnitTestMethodAttribute: marks a static method of the game as a unit
// test; a test runner finds the methods that carry it and calls them, and Assert.Fail fails them.
namespace Amplitude.Test {
	public class UnitTestMethodAttribute : TestMethodAttribute {
		public UnitTestMethodAttribute(string path, Scope scope) : base(path, scope) {
		}
	}
}
