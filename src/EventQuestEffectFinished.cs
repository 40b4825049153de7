/// <summary>
/// A quest effect has run out of turns and ended.
/// </summary>
public class EventQuestEffectFinished : Amplitude.Unity.Event.Event {
	public EventQuestEffectFinished(QuestEffect questEffect) {
		this.QuestEffect = questEffect;
	}

	public QuestEffect QuestEffect { get; private set; }
}
