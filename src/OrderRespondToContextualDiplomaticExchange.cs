using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire answers an exchange of contextual diplomacy with a choice of its current term.
/// </summary>
public class OrderRespondToContextualDiplomaticExchange : Order {
	public OrderRespondToContextualDiplomaticExchange(int empireIndex, GameEntityGUID exchangeGUID, StaticString choiceName) {
		this.EmpireIndex = empireIndex;
		this.ExchangeGUID = exchangeGUID;
		this.ChoiceName = choiceName;
	}

	public GameEntityGUID ExchangeGUID { get; private set; }

	public StaticString ChoiceName { get; private set; }
}
