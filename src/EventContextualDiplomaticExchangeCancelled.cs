/// <summary>
/// A contextual diplomatic exchange of the empire was cancelled.
/// </summary>
public class EventContextualDiplomaticExchangeCancelled : EventContextualDiplomaticExchange {
	public EventContextualDiplomaticExchangeCancelled(Empire empire, ContextualDiplomaticExchange exchange) : base(empire, exchange) {
	}
}
