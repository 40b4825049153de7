/*
 * Gives an empire a fixed quantity of a resource: Drop adds Quantity to the base value of the
 * empire property named ResourceName and refreshes the empire. For XML, the name is exposed as a
 * string attribute through XmlSerializableResourceName. The game serializer writes both values as
 * elements.
 */
using System.Xml.Serialization;
using Amplitude;
using Amplitude.Serialization;

/// <summary>
/// A quantity of a resource, an empire property, that a droplist drops to an empire.
/// </summary>
public class DroppableResource : IDroppable {
	public DroppableResource(StaticString resourceName, int quantity) {
		this.ResourceName = resourceName;
		this.Quantity = quantity;
	}

	public DroppableResource() {
	}

	[XmlIgnore]
	public StaticString ResourceName { get; set; }

	/// <summary>
	/// Gives XmlSerializer a string view of ResourceName, which itself is marked XmlIgnore.
	/// </summary>
	[XmlAttribute("Resource")]
	public string XmlSerializableResourceName {
		get { return this.ResourceName; }
		set { this.ResourceName = value; }
	}

	[XmlAttribute]
	public int Quantity { get; set; }

	public void Drop(Empire empire) {
		// This adds to the base value, so a base of 10 with Quantity 5 becomes 15, and a negative
		// Quantity lowers it.
		empire.SetPropertyBaseValue(this.ResourceName, empire.GetPropertyBaseValue(this.ResourceName) + this.Quantity);
		empire.Refresh(false);
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.ResourceName = serializer.SerializeElement<StaticString>("Resource", this.ResourceName);
		this.Quantity = serializer.SerializeElement<int>("Quantity", this.Quantity);
	}
}
