// Stand-in for the framework's PrerequisiteContext: the interpreter context in which a prerequisite
// is checked, with the simulation object that it is checked on registered as the context.
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Simulation {
	public class PrerequisiteContext : InterpreterContext {
		public PrerequisiteContext(SimulationObject context) {
			this.Register(InterpreterContext.ContextName, context);
		}
	}
}
