/// <summary>
/// What the GUI shows of an entity action, by its definition: also its category, an empire's action
/// or a fleet's. Nothing that the action would be about is needed here.
/// </summary>
public class GuiEntityAction : GuiWrapper {
	private readonly ActionCategory actionCategory;

	public GuiEntityAction(EntityActionDefinition entityActionDefinition, ActionCategory actionCategory, object context) : base(entityActionDefinition.Name) {
		this.EntityActionDefinition = entityActionDefinition;
		this.actionCategory = actionCategory;
	}

	public enum ActionCategory {
		CategoryEmpireAction,
		CategoryFleetAction,
	}

	public EntityActionDefinition EntityActionDefinition { get; private set; }

	public override string TooltipClass {
		get { return "EntityAction"; }
	}

	public override string Category {
		get { return this.actionCategory.ToString(); }
	}
}
