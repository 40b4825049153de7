/// <summary>
/// A side of a war.
/// </summary>
public class WarGroup {
	public enum Role {
		Attacker,
		Defender,
	}
}
