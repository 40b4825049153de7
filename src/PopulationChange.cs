/// <summary>
/// How a star system's population changes next: not at all, or by growing.
/// </summary>
public enum PopulationChange {
	None,
	Growth,
}
