using Amplitude.Unity.Gui;
using Amplitude.Unity.View;

/// <summary>
/// The labels of the alliance's coordination requests over the galaxy view; they show over
/// whichever layer the view displays.
/// </summary>
public class CoordinationRequestLabelsWindow : GuiWindow {
	public bool CanShowRequestsDependingOnLayer(LayerDescriptor layerDescriptor) {
		return layerDescriptor != null;
	}
}
