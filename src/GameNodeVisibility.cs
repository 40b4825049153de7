using System.Linq;

/// <summary>
/// What the empires see of a node: an empire sees a node where one of its fleets is docked, or where
/// it holds a colony.
/// </summary>
public class GameNodeVisibility {
	private readonly GameNode gameNode;

	public GameNodeVisibility(GameNode gameNode) {
		this.gameNode = gameNode;
	}

	public bool IsInvisible(Empire empire) {
		DepartmentOfTheInterior departmentOfTheInterior = empire.GetAgency<DepartmentOfTheInterior>();
		return !this.gameNode.DockedEntities.Any(fleet => fleet.Empire == empire) && (departmentOfTheInterior == null || !departmentOfTheInterior.ColonizedStarSystems.Any(colony => colony.Node == this.gameNode));
	}
}
