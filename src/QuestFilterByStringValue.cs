/// <summary>
/// A quest filter of strings equal to the one that a quest variable names.
/// </summary>
public class QuestFilterByStringValue {
	public string StringValueVarName { get; set; }

	public bool Check(string value, string otherValue) {
		return value == otherValue;
	}
}
