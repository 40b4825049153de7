using Amplitude.Serialization;

/// <summary>
/// What an entity action is about (a node, a planet, a direction...), as a saved game keeps it.
/// </summary>
public abstract class EntityActionContext : ISerializable {
	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public virtual void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}
}
