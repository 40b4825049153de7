// Stand-in for the framework's PrerequisiteContext: the interpreter context in which a prerequisite
// is checked, with the simulation object that it is checked on registered as the context. One made
// empty is filled, then cleared, by its holder; it keeps the simulation object it is given.
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Simulation {
	public class PrerequisiteContext : InterpreterContext {
		public PrerequisiteContext() {
		}

		public PrerequisiteContext(SimulationObject context) {
			this.Register(InterpreterContext.ContextName, context);
		}

		public SimulationObject SimulationObject { get; set; }

		public InterpreterContext InterpreterContext {
			get { return this; }
		}
	}
}
