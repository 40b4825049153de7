// Stand-in for the framework's ReflectionHelper, which a file names in an alias and does not use.
namespace Amplitude.Unity.Runtime {
	public static class ReflectionHelper {
	}
}
