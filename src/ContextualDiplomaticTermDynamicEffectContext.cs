using Amplitude;
using Amplitude.Serialization;

/// <summary>
/// A dynamic effect of a contextual term, worked out when the term is offered: the amount of a
/// resource, from the holdings of the empire that produces it.
/// </summary>
public class ContextualDiplomaticTermDynamicEffectContext : ISerializable {
	public ContextualDiplomaticTermDynamicEffectContext(StaticString name, float value) {
		this.Name = name;
		this.Value = value;
	}

	private ContextualDiplomaticTermDynamicEffectContext() {
	}

	/// <summary>The resource.</summary>
	public StaticString Name { get; private set; }

	public float Value { get; private set; }

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.Name = serializer.SerializeAttribute("Name", this.Name);
		this.Value = serializer.SerializeAttribute("Value", this.Value);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}
}
