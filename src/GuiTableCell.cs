using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A cell of a GUI table's line, with its text; the player's click on it is a click on its line.
/// </summary>
public class GuiTableCell : GuiBehaviour {
	public AgePrimitiveLabel Label;

	public AgeControlButton ClickButton;

	private void OnClickCb(GameObject obj) {
		this.transform.parent.gameObject.GetComponent<GuiTableLine>().Click(this);
	}
}
