/// <summary>
/// The timer that counts down the end of the turn: the common one, a player's overtime, or the
/// last player's.
/// </summary>
public enum GameTimerType {
	None,
	Overtime,
	LastPlayer,
}
