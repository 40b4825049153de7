using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;

/// <summary>
/// A GUI element that the tutorial may highlight, under the key that it is given.
/// </summary>
public class GuiHighlightBaseTarget : GuiBehaviour {
	private string key;

	public void Specify(string key) {
		this.key = key;
		Services.GetService<ITutorialManagementService>().AddKey(key);
	}

	public void Unregister() {
		Services.GetService<ITutorialManagementService>().RemoveKey(this.key);
	}
}
