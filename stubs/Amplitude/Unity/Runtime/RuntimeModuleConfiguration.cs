// Stand-in for the framework's RuntimeModuleConfiguration: one module of the runtime.
namespace Amplitude.Unity.Runtime {
	public class RuntimeModuleConfiguration {
		public RuntimeModuleConfiguration(string moduleName) {
			this.ModuleName = moduleName;
		}

		public string ModuleName { get; private set; }
	}
}
