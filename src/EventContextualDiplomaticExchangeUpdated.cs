/// <summary>
/// A contextual diplomatic exchange was answered: the empire is the one to answer next.
/// </summary>
public class EventContextualDiplomaticExchangeUpdated : EventContextualDiplomaticExchange {
	public EventContextualDiplomaticExchangeUpdated(Empire empire, ContextualDiplomaticExchange exchange) : base(empire, exchange) {
	}
}
