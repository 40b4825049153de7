using Amplitude.Serialization;

/// <summary>
/// A number that a droplist can give a quest variable.
/// </summary>
public class DroppableInteger : IDroppable {
	public int Value { get; set; }

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.Value = serializer.SerializeElement<int>("Value", this.Value);
	}
}
