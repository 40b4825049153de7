using Amplitude.Unity.Game.Orders;

/// <summary>
/// The player picks an objective set of the choice of a quest's step, to be validated.
/// </summary>
public class OrderPrepareQuestChoice : Order {
	public OrderPrepareQuestChoice(int empireIndex, Quest quest, string stepName, int objectiveSetIndex) {
		this.EmpireIndex = empireIndex;
		this.QuestGUID = quest.GUID;
		this.StepName = stepName;
		this.ObjectiveSetIndex = objectiveSetIndex;
	}

	public ulong QuestGUID { get; private set; }

	public string StepName { get; private set; }

	public int ObjectiveSetIndex { get; private set; }
}
