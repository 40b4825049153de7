using Amplitude.Unity.Game.Orders;

/// <summary>
/// The player confirms the objective set picked for the choice of a quest's step.
/// </summary>
public class OrderValidateQuestChoice : Order {
	public OrderValidateQuestChoice(int empireIndex, Quest quest, string stepName) {
		this.EmpireIndex = empireIndex;
		this.QuestGUID = quest.GUID;
		this.StepName = stepName;
	}

	public ulong QuestGUID { get; private set; }

	public string StepName { get; private set; }
}
