/// <summary>
/// An action that keeps a ship locked in its garrison for turns; nothing starts one in this game.
/// </summary>
public abstract class LockInGarrisonShipAction : EntityAction {
	public int RemainingTurns { get; protected set; }
}
