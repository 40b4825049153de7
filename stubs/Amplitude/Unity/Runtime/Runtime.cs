// Stand-in for the framework's Runtime: the configuration of the modules that run, and the
// registry of the game's settings (Public/Registry.xml).
namespace Amplitude.Unity.Runtime {
	public class Runtime {
		public static readonly Registry Registry = new Registry(Amplitude.Unity.Framework.Path.GetFullPath("Public/Registry.xml"));

		public Runtime(RuntimeModuleConfiguration[] configuration) {
			this.Configuration = configuration;
		}

		public RuntimeModuleConfiguration[] Configuration { get; private set; }
	}
}
