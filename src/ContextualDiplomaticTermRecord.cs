/*
 * Base record of a contextual term between two empires, keyed by term name, the two empire indices
 * and a context id, and saved as attributes. SerializeAttributes serves both saving and loading:
 * each call passes the current value and keeps what the serializer returns.
 */
using Amplitude;
using Amplitude.Serialization;

/// <summary>
/// What the contextual diplomacy keeps of a term between an ordered pair of empires, in a context
/// (GameEntityGUID.Zero when it has none).
/// </summary>
public abstract class ContextualDiplomaticTermRecord : ISerializable {
	protected ContextualDiplomaticTermRecord(StaticString termName, int firstEmpireIndex, int secondEmpireIndex, GameEntityGUID contextGUID) {
		this.TermName = termName;
		this.FirstEmpireIndex = firstEmpireIndex;
		this.SecondEmpireIndex = secondEmpireIndex;
		this.ContextGUID = contextGUID;
	}

	/// <summary>
	/// Leaves every property at its default, for records whose values come from
	/// SerializeAttributes.
	/// </summary>
	protected ContextualDiplomaticTermRecord() {
	}

	public StaticString TermName { get; private set; }

	public int FirstEmpireIndex { get; private set; }

	public int SecondEmpireIndex { get; private set; }

	public GameEntityGUID ContextGUID { get; private set; }

	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.TermName = serializer.SerializeAttribute("TermName", this.TermName);
		this.FirstEmpireIndex = serializer.SerializeAttribute("FirstEmpireIndex", this.FirstEmpireIndex);
		this.SecondEmpireIndex = serializer.SerializeAttribute("SecondEmpireIndex", this.SecondEmpireIndex);
		// ContextGUID is stored as a ulong, using GameEntityGUID's conversions in both directions.
		this.ContextGUID = (GameEntityGUID)serializer.SerializeAttribute<ulong>("ContextGUID", this.ContextGUID);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}
}
