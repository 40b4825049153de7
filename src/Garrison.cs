using Amplitude.Unity.Simulation;

/// <summary>
/// What holds an empire's ships, such as a fleet.
/// </summary>
public abstract class Garrison : SimulationObjectWrapper {
}
