using System.Collections.Generic;

/// <summary>
/// The GUI's wrapper of a module that the ship design editor offers, and the reasons why it may not
/// be equipped (none in this game).
/// </summary>
public class GuiEditionModule : GuiWrapper {
	public GuiEditionModule(ModuleDefinition moduleDefinition) : base(moduleDefinition.Name) {
		this.ModuleDefinition = moduleDefinition;
		this.FailureInfos = new List<FailureInfo>();
	}

	public ModuleDefinition ModuleDefinition { get; private set; }

	public List<FailureInfo> FailureInfos { get; private set; }

	public override string TooltipClass {
		get { return "Module"; }
	}
}
