/// <summary>
/// An empire's guard on a game node held it for another turn.
/// </summary>
public class EventBlockadeTick : GameEvent {
	public EventBlockadeTick(Empire empire, GameNode gameNode) : base(empire) {
		this.GameNode = gameNode;
	}

	public GameNode GameNode { get; private set; }
}
