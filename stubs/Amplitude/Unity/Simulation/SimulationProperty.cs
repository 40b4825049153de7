// Stand-in for the framework's SimulationProperty: a named value of a simulation object, with the
// base value it is given and the value that the last refresh computed.
namespace Amplitude.Unity.Simulation {
	public class SimulationProperty {
		public SimulationProperty(StaticString name) {
			this.Name = name;
		}

		public StaticString Name { get; private set; }

		public float BaseValue { get; set; }

		public float Value { get; set; }
	}
}
