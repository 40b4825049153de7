using Amplitude;

/// <summary>
/// The controller through which a local player commands its empire.
/// </summary>
public class PlayerController {
	public PlayerController(Empire empire) {
		this.Empire = empire;
		this.PlayerID = "PlayerController#" + empire.Index;
	}

	public StaticString PlayerID { get; private set; }

	public Empire Empire { get; set; }
}
