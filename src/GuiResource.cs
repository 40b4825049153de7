using UnityEngine;

/// <summary>
/// The GUI's wrapper of a resource: its title, image and colour by its name, and its type.
/// </summary>
public class GuiResource : GuiWrapper {
	public GuiResource(ResourceDefinition resourceDefinition) : base(resourceDefinition.Name) {
		this.ResourceType = resourceDefinition.ResourceType;
	}

	public ResourceDefinition.Type ResourceType { get; private set; }

	public override string TooltipClass {
		get { return "Resource"; }
	}

	public override Color Color {
		get { return Gui.GetColor(this.Name, false); }
	}
}
