/// <summary>
/// The base of the quest filters by the count of curiosities that an empire can see or search, of a
/// displayed type: quest variables name the count (1 without), the empire and the type.
/// </summary>
public abstract class QuestFilterByCuriosity {
	public string CountVarName { get; set; }

	public string EmpireVarName { get; set; }

	public string DisplayedTypeVarName { get; set; }
}
