using Amplitude.Unity.Framework;

/// <summary>
/// An empire asks a minor faction for a quest: the first minor faction quest that the empire has
/// not had starts for it, from that faction.
/// </summary>
public class AskForMinorQuestEmpireAction : EmpireAction {
	public AskForMinorQuestEmpireAction(ulong entityActionID, EmpireActionDefinition definition, Empire empire, EntityActionContext context) : base(entityActionID, definition, empire, context) {
	}

	private QuestManager QuestManager {
		get { return (QuestManager)Services.GetService<IQuestRepositoryService>(); }
	}

	public override bool ServerInitialize() {
		return base.ServerInitialize() && this.QuestManager.FindMinorFactionQuestDefinition(this.Empire.Index) != null;
	}

	protected override void ClientInitialize() {
		base.ClientInitialize();
		this.QuestManager.StartMinorFactionQuest(this.Empire, (MinorEmpire)((EntityActionContext_IGameEntity)this.Context).IGameEntity);
	}
}
