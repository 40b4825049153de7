using Amplitude.Unity.Gui;

/// <summary>
/// The part of a tooltip that tells of an entity action's political impact: the senate party that
/// the action pleases, and by how much; it hides when the action has none.
/// </summary>
public class PanelFeaturePoliticalImpact : GuiBehaviour {
	public AgePrimitiveLabel ImpactLabel;

	public void Bind(string title, GuiEntityAction guiEntityAction, object context) {
		EntityActionDefinition definition = guiEntityAction.EntityActionDefinition;
		this.AgeTransform.Visible = !string.IsNullOrEmpty(definition.PoliticalParty);
		this.ImpactLabel.Text = this.AgeTransform.Visible ? string.Format("{0}{1} {2:+0;-0}", title, Gui.GetTitle(definition.PoliticalParty), definition.PoliticalImpact) : null;
	}
}
