using System.Xml.Serialization;

/// <summary>
/// One image of an atlas: its pixel rectangle, from the top left of the texture. A width or
/// height of zero stands for the atlas's default size.
/// </summary>
public class AtlasBuilderElement {
	[XmlAttribute]
	public string Name { get; set; }

	[XmlAttribute]
	public int Left { get; set; }

	[XmlAttribute]
	public int Top { get; set; }

	[XmlAttribute]
	public int Width { get; set; }

	[XmlAttribute]
	public int Height { get; set; }
}
