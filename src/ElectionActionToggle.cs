using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The toggle of an election action: its title, and its description in its tooltip.
/// </summary>
public class ElectionActionToggle : GuiBehaviour {
	public AgeControlToggle Toggle;
	public AgePrimitiveLabel TitleLabel;

	public void Bind(ElectionActionDefinition electionActionDefinition, Empire empire, GameObject client) {
		this.TitleLabel.Text = Gui.GetTitle(electionActionDefinition.Name);
		this.AgeTransform.AgeTooltip.Content = Gui.GetDescription(electionActionDefinition.Name);
	}
}
