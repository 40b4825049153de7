/// <summary>
/// A snapshot of game statistics at the end of a game. Inside are all the Empire SummaryStat.
/// Other game snapshot inherit from Snapshot because they have to be editable. This one is read-only.
/// </summary>
public class EndGameSnapshot : Snapshot {
	public EndGameSnapshot() {
	}

	public EndGameSnapshot(Snapshot snapshot)
		: base(snapshot) {
		this.IsReadOnly = true;
	}
}
