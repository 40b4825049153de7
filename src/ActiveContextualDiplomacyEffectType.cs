/// <summary>
/// The kind of a contextual diplomacy effect: a temporary effect on the systems of the empire that
/// holds it, near the other empire's, or, inverted, on the other empire's systems near its own.
/// </summary>
public enum ActiveContextualDiplomacyEffectType {
	DiplomaticTemporaryEffectOnSystems,
	DiplomaticTemporaryEffectOnSystemsInverted,
}
