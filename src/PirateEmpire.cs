using Amplitude;

/// <summary>
/// The empire of the pirates that quests send against the players.
/// </summary>
public class PirateEmpire : Empire {
	public PirateEmpire(int index, StaticString name) : base(index, name) {
	}
}
