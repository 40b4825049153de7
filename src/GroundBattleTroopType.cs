/// <summary>
/// A kind of troops that fight the ground battles of a star system, whose count is the system's
/// property of that name.
/// </summary>
public enum GroundBattleTroopType {
	Infantry,
}
