/// <summary>
/// A structure of an empire's trading company on a game node: its headquarters, where its routes
/// start.
/// </summary>
public class TradingCompanyStructure {
	private readonly Empire ownerEmpire;

	public TradingCompanyStructure(Empire ownerEmpire, GameNode gameNode) {
		this.ownerEmpire = ownerEmpire;
		this.GameNode = gameNode;
	}

	public GameNode GameNode { get; private set; }

	public Empire GetOwnerEmpire() {
		return this.ownerEmpire;
	}
}
