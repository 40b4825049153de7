using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire founds a colony on a star system, on each of its planets.
/// </summary>
public class OrderColonizeStarSystem : Order {
	public OrderColonizeStarSystem(int empireIndex, StarSystemNode starSystem) {
		this.EmpireIndex = empireIndex;
		this.StarSystem = starSystem;
	}

	public StarSystemNode StarSystem { get; private set; }
}
