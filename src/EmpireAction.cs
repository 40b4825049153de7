/*
 * Serves as the base for entity actions whose initiator is an empire; Empire casts the initiator
 * and yields null for any other initiator type.
 */
using Amplitude;
using Amplitude.Serialization;

public abstract class EmpireAction : EntityAction
{
	public EmpireAction(ulong entityActionID, EmpireActionDefinition definition, Empire empire, EntityActionContext context) : base(entityActionID, definition, empire, context)
	{
	}

	protected EmpireAction()
	{
	}

	public Empire Empire
	{
		get
		{
			return base.Initiator as Empire;
		}
	}
}
