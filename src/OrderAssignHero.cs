using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire assigns a hero to a garrison. No hero leads a fleet in this game, so the GUI never
/// posts it.
/// </summary>
public class OrderAssignHero : Order {
	public OrderAssignHero(int empireIndex, Hero hero, Garrison garrison, bool unassign) {
		this.EmpireIndex = empireIndex;
	}
}
