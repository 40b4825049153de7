// Stand-in for the framework's Runtime: the configuration of the modules that run.
namespace Amplitude.Unity.Runtime {
	public class Runtime {
		public Runtime(RuntimeModuleConfiguration[] configuration) {
			this.Configuration = configuration;
		}

		public RuntimeModuleConfiguration[] Configuration { get; private set; }
	}
}
