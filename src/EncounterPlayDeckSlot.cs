/// <summary>
/// A slot of an empire's deck of battle plans.
/// </summary>
public class EncounterPlayDeckSlot {
	/// <summary>Whether the slot holds a plan, may take one, or is locked.</summary>
	public enum SlotState {
		Filled,
		Available,
		Locked,
	}
}
