// Stand-in for the framework's IRuntimeService: the running runtime, and the name of the module
// that the game ships.
namespace Amplitude.Unity.Runtime {
	public interface IRuntimeService {
		Runtime Runtime { get; }

		string VanillaModuleName { get; }
	}
}
