using System.Collections.Generic;
using Amplitude.Serialization;

/// <summary>
/// What a quest effect applies to; it is saved with its effect.
/// </summary>
public abstract class QuestEffectContext : ISerializable {
	public abstract IEnumerable<IGameEntity> GetTargets();

	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public abstract void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider);
}
