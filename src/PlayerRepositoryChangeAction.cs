/// <summary>
/// The kinds of change, adding or removing a player, passed to the player repository's
/// NotifyChange.
/// </summary>
public enum PlayerRepositoryChangeAction {
	Add,
	Remove,
}
