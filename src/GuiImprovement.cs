using Amplitude;
using Amplitude.Unity.Simulation;

/// <summary>
/// What the GUI shows of a built improvement: the context tags that it ignores, and whether it can
/// be destroyed.
/// </summary>
public abstract class GuiImprovement : GuiWrapper {
	protected GuiImprovement(SimulationObjectWrapper improvement, StaticString name) : base(name) {
	}

	public abstract Tags IgnoreContextTags { get; }

	public abstract bool IsDestructible { get; }
}
