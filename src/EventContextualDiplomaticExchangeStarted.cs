/// <summary>
/// An empire is proposed a contextual diplomatic exchange.
/// </summary>
public class EventContextualDiplomaticExchangeStarted : EventContextualDiplomaticExchange {
	public EventContextualDiplomaticExchangeStarted(Empire empire, ContextualDiplomaticExchange exchange) : base(empire, exchange) {
	}
}
