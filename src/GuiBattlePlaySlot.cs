using Amplitude;
using UnityEngine;

/// <summary>
/// A place of a battle plan card: filled with its plan's card, with the plan's title, image and the
/// ranges of its flotillas (their indices in GuiShip.ShipEfficiencyRange).
/// </summary>
public class GuiBattlePlaySlot {
	public GuiBattlePlaySlot(GuiBattlePlayCard guiCard) {
		this.GuiCard = guiCard;
		this.Status = EncounterPlayDeckSlot.SlotState.Filled;
	}

	/// <summary>A place that holds no card: one that may take one, or a locked one.</summary>
	public GuiBattlePlaySlot(EncounterPlayDeckSlot.SlotState status) {
		this.Status = status;
	}

	public GuiBattlePlayCard GuiCard { get; private set; }

	public EncounterPlayDeckSlot.SlotState Status { get; private set; }

	public string Title {
		get { return Gui.GetLocalizedTitle(this.GuiCard.Name); }
	}

	public Texture2D GetImage(StaticString size) {
		return Gui.GetTexture(this.GuiCard.Name, size);
	}

	public int GetFlotillaOptimalRangeIndex(int index) {
		return (int)this.GuiCard.EncounterPlayDefinition.GetFlotillaRange(index);
	}
}
