/// <summary>
/// A constellation's ownership: its bonus, and the empires that hold it (none, one, or the empires of
/// an alliance).
/// </summary>
public interface IConstellationOwnershipStatus {
	Constellation Constellation { get; }

	ConstellationOwnershipBonusDefinition Bonus { get; }

	Empire[] Holders { get; }
}
