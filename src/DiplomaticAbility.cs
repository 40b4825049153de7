/// <summary>
/// An ability that an empire has toward another, by the state of their relation, of its
/// definition.
/// </summary>
public class DiplomaticAbility {
	public DiplomaticAbility(DiplomaticAbilityDefinition definition) {
		this.Definition = definition;
	}

	public DiplomaticAbilityDefinition Definition { get; private set; }
}
