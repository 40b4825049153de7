/// <summary>
/// An empire's fleet was intercepted by an enemy guard on the node where it came.
/// </summary>
public class EventFleetGotInterceptedByAnEnemy : GameEvent {
	public EventFleetGotInterceptedByAnEnemy(Empire empire, Fleet interceptedFleet, GuardEmpireLocalAction guard) : base(empire) {
		this.InterceptedFleet = interceptedFleet;
		this.Guard = guard;
	}

	public Fleet InterceptedFleet { get; private set; }

	public GuardEmpireLocalAction Guard { get; private set; }
}
