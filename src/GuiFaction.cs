using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// What the GUI shows of a faction: its name, description and leader's image; no 3D model of a
/// faction is in this code. It also fills the items that show faction traits.
/// </summary>
public class GuiFaction : GuiWrapper {
	public GuiFaction(Faction faction) : base(faction.Name) {
	}

	public override string TooltipClass {
		get { return "Faction"; }
	}

	public string LocalizedName {
		get { return Gui.Localize(this.Title); }
	}

	public static void CommonRefreshFactionTrait(AgeTransform tableItem, GuiFactionTrait factionTrait, int index, AgeTransform tooltipAnchor) {
		tableItem.GetComponent<AgePrimitiveLabel>().Text = factionTrait.Title;
		tableItem.AgeTooltip.Content = factionTrait.Description;
	}

	public GameObject LoadModel(bool withBackground) {
		return null;
	}
}
