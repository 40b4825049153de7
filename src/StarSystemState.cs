/// <summary>
/// The state of an empire's hold on a star system.
/// </summary>
public enum StarSystemState {
	Outpost,
	Colony,
	Lost,
	None,
}
