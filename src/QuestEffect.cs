using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// An effect that a quest has put on the game, for its remaining turns: its definition applies it to
/// the targets of its context, and removes it. It is saved with the quest manager.
/// </summary>
public class QuestEffect : IGameEntity, ISerializable {
	public QuestEffect(GameEntityGUID guid, ulong questInstanceID, QuestEffectDefinition effectDefinition, QuestEffectContext context) {
		this.GUID = guid;
		this.QuestInstanceID = questInstanceID;
		this.EffectDefinition = effectDefinition;
		this.Context = context;
		this.RemainingTurns = effectDefinition.Duration;
		this.AffectedEmpireIndex = -1;
	}

	private QuestEffect() {
	}

	public GameEntityGUID GUID { get; private set; }

	public ulong QuestInstanceID { get; private set; }

	public QuestEffectDefinition EffectDefinition { get; private set; }

	public QuestEffectContext Context { get; private set; }

	public int RemainingTurns { get; set; }

	/// <summary>The empire whose populations the effect reaches, or -1.</summary>
	public int AffectedEmpireIndex { get; set; }

	public void ApplyEffect() {
		this.EffectDefinition.ApplyEffect(this.Context);
	}

	public void RemoveEffect() {
		this.EffectDefinition.RemoveEffect(this.Context);
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		this.GUID = (GameEntityGUID)serializer.SerializeElement<ulong>("GUID", this.GUID);
		this.QuestInstanceID = serializer.SerializeElement<ulong>("QuestInstanceID", this.QuestInstanceID);
		string effectDefinitionName = serializer.SerializeElement<string>("EffectDefinition", this.EffectDefinition != null ? (string)this.EffectDefinition.Name : null);
		this.EffectDefinition = Databases.GetDatabase<QuestEffectDefinition>().GetValue(effectDefinitionName);
		this.Context = (QuestEffectContext)serializer.SerializeElement<ISerializable>("Context", this.Context, SerializationOption.SerializeType);
		this.RemainingTurns = serializer.SerializeElement<int>("RemainingTurns", this.RemainingTurns);
		this.AffectedEmpireIndex = serializer.SerializeElement<int>("AffectedEmpireIndex", this.AffectedEmpireIndex);
	}
}
