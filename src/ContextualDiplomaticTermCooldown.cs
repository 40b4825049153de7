using Amplitude;
using Amplitude.Serialization;

/// <summary>
/// The turns left before an empire may propose a term to another again, in the same context.
/// </summary>
public class ContextualDiplomaticTermCooldown : ContextualDiplomaticTermRecord {
	public ContextualDiplomaticTermCooldown(StaticString termName, int firstEmpireIndex, int secondEmpireIndex, GameEntityGUID contextGUID, int remainingTurns) : base(termName, firstEmpireIndex, secondEmpireIndex, contextGUID) {
		this.RemainingTurns = remainingTurns;
	}

	private ContextualDiplomaticTermCooldown() {
	}

	public int RemainingTurns { get; set; }

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.RemainingTurns = serializer.SerializeAttribute("RemainingTurns", this.RemainingTurns);
	}
}
