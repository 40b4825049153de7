using System.Xml.Serialization;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// What the GUI shows of an unlocked content: its lore, what it holds, and its model.
/// </summary>
public class ContentGuiElement : GuiElement {
	[XmlAttribute("LoreDescription")]
	public string LoreDescription { get; set; }

	[XmlAttribute("ContentDescription")]
	public string ContentDescription { get; set; }

	[XmlAttribute("ModelPath")]
	public string ModelPath { get; set; }

	/// <summary>The content's model, or null when it has none or the model is not there.</summary>
	public GameObject LoadModel() {
		return string.IsNullOrEmpty(this.ModelPath) ? null : Resources.Load<GameObject>(this.ModelPath);
	}
}
