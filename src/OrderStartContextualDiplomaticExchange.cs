using Amplitude;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire proposes another a contextual term, which opens an exchange between them.
/// </summary>
public class OrderStartContextualDiplomaticExchange : Order {
	public OrderStartContextualDiplomaticExchange(int empireIndex, int otherEmpireIndex, StaticString termName) {
		this.EmpireIndex = empireIndex;
		this.OtherEmpireIndex = otherEmpireIndex;
		this.TermName = termName;
	}

	public int OtherEmpireIndex { get; private set; }

	public StaticString TermName { get; private set; }
}
