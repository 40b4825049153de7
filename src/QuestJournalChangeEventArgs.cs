using System;

/// <summary>
/// A quest has been written in a journal.
/// </summary>
public class QuestJournalChangeEventArgs : EventArgs {
	public QuestJournalChangeEventArgs(Quest quest) {
		this.Quest = quest;
	}

	public Quest Quest { get; private set; }
}
