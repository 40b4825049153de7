/// <summary>
/// Where a player plays from.
/// </summary>
public enum PlayerLocation {
	Local,
	Remote,
}
