/// <summary>
/// A slot of an empire's deck of battle plans, and the plan that it holds.
/// </summary>
public class EncounterPlayDeckSlot {
	public EncounterPlayDeckSlot(EncounterPlayDefinition play) {
		this.Play = play;
		this.State = SlotState.Filled;
	}

	/// <summary>Whether the slot holds a plan, may take one, or is locked.</summary>
	public enum SlotState {
		Filled,
		Available,
		Locked,
	}

	public SlotState State { get; private set; }

	public EncounterPlayDefinition Play { get; private set; }
}
