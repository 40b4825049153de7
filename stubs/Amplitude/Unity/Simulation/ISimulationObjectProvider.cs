// Stand-in for the framework's ISimulationObjectProvider: something that has a simulation object.
namespace Amplitude.Unity.Simulation {
	public interface ISimulationObjectProvider {
		SimulationObject SimulationObject { get; }
	}
}
