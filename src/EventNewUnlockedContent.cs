using Amplitude;

/// <summary>
/// A content of the unlock database is newly unlocked for the player of an empire.
/// </summary>
public class EventNewUnlockedContent : GameEvent {
	public EventNewUnlockedContent(Empire empire, StaticString unlockedContentName) : base(empire) {
		this.UnlockedContentName = unlockedContentName;
	}

	public StaticString UnlockedContentName { get; private set; }
}
