/// <summary>
/// An empire has completed a quest.
/// </summary>
public class EventQuestCompleted : GameEvent {
	public EventQuestCompleted(Empire empire, Quest quest) : base(empire) {
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
