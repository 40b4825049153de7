using Amplitude;

/// <summary>
/// What an action of a quest does, as the GUI tells of it: a quantity of a resource given.
/// </summary>
public class QuestActionDescription {
	public QuestActionDescription(StaticString resourceName, int quantity) {
		this.ResourceName = resourceName;
		this.Quantity = quantity;
	}

	public StaticString ResourceName { get; private set; }

	public int Quantity { get; private set; }

	public string ToGuiString(bool shortForm) {
		return shortForm ? string.Format("+{0} {1}", this.Quantity, this.ResourceName) : string.Format("You get {0} {1}.", this.Quantity, this.ResourceName);
	}
}
