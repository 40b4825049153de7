/// <summary>
/// Something that happened to a contextual diplomatic exchange, told to one of its empires.
/// </summary>
public abstract class EventContextualDiplomaticExchange : GameEvent {
	protected EventContextualDiplomaticExchange(Empire empire, ContextualDiplomaticExchange exchange) : base(empire) {
		this.Exchange = exchange;
	}

	public ContextualDiplomaticExchange Exchange { get; private set; }
}
