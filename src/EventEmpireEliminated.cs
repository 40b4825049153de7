/// <summary>
/// An empire has lost its last colony, and is out of the game.
/// </summary>
public class EventEmpireEliminated : GameEvent {
	public EventEmpireEliminated(Empire empire) : base(empire) {
	}
}
