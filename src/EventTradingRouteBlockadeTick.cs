/// <summary>
/// An empire's guard blockaded, for another turn, trading routes of another empire: routes that
/// pass through its node, and routes whose company structures stand there.
/// </summary>
public class EventTradingRouteBlockadeTick : GameEvent {
	public EventTradingRouteBlockadeTick(Empire empire, Empire routesEmpire, int routesBlockadeCount, int structuresBlockadeCount) : base(empire) {
		this.RoutesEmpire = routesEmpire;
		this.RoutesBlockadeCount = routesBlockadeCount;
		this.StructuresBlockadeCount = structuresBlockadeCount;
	}

	public Empire RoutesEmpire { get; private set; }

	public int RoutesBlockadeCount { get; private set; }

	public int StructuresBlockadeCount { get; private set; }
}
