/// <summary>
/// An empire's guard intercepted an enemy fleet that came to its node.
/// </summary>
public class EventFleetHasInterceptedAnEnemy : GameEvent {
	public EventFleetHasInterceptedAnEnemy(Empire empire, Fleet interceptedFleet, GuardEmpireLocalAction guard) : base(empire) {
		this.InterceptedFleet = interceptedFleet;
		this.Guard = guard;
	}

	public Fleet InterceptedFleet { get; private set; }

	public GuardEmpireLocalAction Guard { get; private set; }
}
