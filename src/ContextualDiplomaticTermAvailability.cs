using Amplitude;

/// <summary>
/// The record that an empire has seen a term that it may propose another, so that the term no
/// longer shows as newly available.
/// </summary>
public class ContextualDiplomaticTermAvailability : ContextualDiplomaticTermRecord {
	public ContextualDiplomaticTermAvailability(StaticString termName, int firstEmpireIndex, int secondEmpireIndex, GameEntityGUID contextGUID) : base(termName, firstEmpireIndex, secondEmpireIndex, contextGUID) {
	}

	private ContextualDiplomaticTermAvailability() {
	}
}
