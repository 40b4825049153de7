// Stand-in for the framework's SimulationContext: what a simulation effect is described in; the
// GUI describes effects in none.
namespace Amplitude.Unity.Simulation {
	public class SimulationContext {
	}
}
