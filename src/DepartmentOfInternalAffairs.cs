/// <summary>
/// The department that keeps an empire's quest journal.
/// </summary>
public class DepartmentOfInternalAffairs : Agency {
	public DepartmentOfInternalAffairs(Empire empire) : base(empire) {
		this.QuestJournal = new QuestJournal();
	}

	public QuestJournal QuestJournal { get; private set; }
}
