using System;

/// <summary>
/// The journal of an empire's quests: each quest is written in it as it starts, and again as it
/// moves on; the journal tells of each writing.
/// </summary>
public class QuestJournal {
	public event EventHandler<QuestJournalChangeEventArgs> JournalChange;

	public void Write(Quest quest) {
		if (this.JournalChange != null) {
			this.JournalChange(this, new QuestJournalChangeEventArgs(quest));
		}
	}
}
