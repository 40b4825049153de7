using System.Xml.Serialization;

/// <summary>
/// One atlas of the atlas mapping datatable: the texture it is packed into, the size of that
/// texture, and its elements.
/// </summary>
public class AtlasBuilderMapping {
	[XmlAttribute]
	public string Name { get; set; }

	[XmlAttribute]
	public string Output { get; set; }

	[XmlAttribute]
	public int OutputWidth { get; set; }

	[XmlAttribute]
	public int OutputHeight { get; set; }

	[XmlAttribute]
	public int DefaultElementWidth { get; set; }

	[XmlAttribute]
	public int DefaultElementHeight { get; set; }

	[XmlAttribute]
	public bool UseDistanceField { get; set; }

	[XmlAttribute]
	public int DistanceFieldSizeInPixel { get; set; }

	[XmlElement("Element")]
	public AtlasBuilderElement[] Elements { get; set; }
}
