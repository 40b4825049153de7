using System;
using System.Globalization;
using System.Xml.Serialization;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// What the GUI shows of a thing, with its colour (red, green, blue and alpha, from 0 to 1).
/// </summary>
public class ExtendedGuiElement : GuiElement {
	[XmlIgnore]
	public Color Color { get; set; }

	[XmlAttribute("Color")]
	public string XmlSerializableColor {
		get { return string.Join(",", this.Color.r, this.Color.g, this.Color.b, this.Color.a); }
		set { this.Color = ExtendedGuiElement.ParseColor(value); }
	}

	/// <summary>A colour written "r,g,b,a".</summary>
	public static Color ParseColor(string text) {
		float[] channels = Array.ConvertAll(text.Split(','), channel => float.Parse(channel, CultureInfo.InvariantCulture));
		return new Color { r = channels[0], g = channels[1], b = channels[2], a = channels[3] };
	}
}
