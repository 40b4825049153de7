/// <summary>
/// Where an entity action is in its life: created, running, done and waiting for the signal that
/// ends it, or ended.
/// </summary>
public enum EntityActionState {
	None,
	Main,
	WaitingForTerminationSignal,
	Terminated,
}
