using Amplitude.Interop.Steamworks;

/// <summary>
/// One player of the session and the empire that it plays.
/// </summary>
public class Player {
	public Player(Empire empire, PlayerType type, PlayerLocation location, SteamID steamID) {
		this.Empire = empire;
		this.Type = type;
		this.Location = location;
		this.SteamID = steamID;
	}

	public Empire Empire { get; private set; }

	public PlayerType Type { get; private set; }

	public PlayerLocation Location { get; private set; }

	public SteamID SteamID { get; private set; }

	public string LocalizedName {
		get { return this.Empire.LocalizedName; }
	}
}
