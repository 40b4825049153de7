using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire asks that an entity action of a definition start, from its initiator, in a context;
/// the empire's department of labour executes it.
/// </summary>
public class OrderEntityAction : Order {
	public OrderEntityAction(int empireIndex, EntityActionDefinition entityActionDefinition, IEntityActionInitiator initiator, EntityActionContext context) {
		this.EmpireIndex = empireIndex;
		this.EntityActionDefinition = entityActionDefinition;
		this.Initiator = initiator;
		this.Context = context;
	}

	public EntityActionDefinition EntityActionDefinition { get; private set; }

	public IEntityActionInitiator Initiator { get; private set; }

	public EntityActionContext Context { get; private set; }
}
