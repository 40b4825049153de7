/// <summary>
/// A mothership that exploits a star system, with the fleet that garrisons it.
/// </summary>
public class Mothership {
	public Fleet Garrison { get; set; }
}
