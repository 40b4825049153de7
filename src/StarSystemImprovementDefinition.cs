using System.Xml.Serialization;
using Amplitude;

/// <summary>
/// An improvement that a colony can build, in the category of star system improvements: whether
/// it can be destroyed once built, and the context tags that it ignores.
/// </summary>
public class StarSystemImprovementDefinition : ConstructibleElement {
	public static readonly StaticString ReadOnlyCategory = "StarSystemImprovement";

	public Tags IgnoreContextTags { get; } = new Tags();

	[XmlAttribute]
	public bool Destructible { get; set; }
}
