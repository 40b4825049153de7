/// <summary>
/// A quest has begun for an empire.
/// </summary>
public class EventQuestBegun : GameEvent {
	public EventQuestBegun(Empire empire, Quest quest) : base(empire) {
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
