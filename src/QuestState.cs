/// <summary>
/// The state of a quest: under way, or completed with its reward.
/// </summary>
public enum QuestState {
	InProgress,
	Completed,
}
