/// <summary>
/// What rebels: its rebellion value, how it moves each turn, and the value at which the rebellion
/// breaks out.
/// </summary>
public interface IRebellionProvider {
	float RebellionValue { get; }

	float GetRebellionProgressPerTurn();

	float GetRebellionTriggerValue();
}
