using Amplitude.Unity.Game.Orders;

/// <summary>
/// An empire asks whether a minor faction has a quest for it; the quest manager answers it.
/// </summary>
public class OrderCheckIfMinorQuestAvailable : Order {
	public OrderCheckIfMinorQuestAvailable(int empireIndex, int minorEmpireIndex) {
		this.EmpireIndex = empireIndex;
	}

	public bool QuestAvailable { get; set; }
}
