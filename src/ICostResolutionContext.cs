using Amplitude.Unity.Simulation;

/// <summary>
/// What the cost of a constructible is computed for: the object that pays, and where its stock is.
/// </summary>
public interface ICostResolutionContext {
	IGameEntity StockLocation { get; }

	SimulationObject StockLocationSimulationObject { get; }

	SimulationObject SimulationObject { get; }
}
