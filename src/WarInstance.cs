/// <summary>
/// A war between two empires: the one that declared it attacks, the other defends. Its battles
/// change its war exhaust trend (in percent a turn, on the attacker's side), up to the cap.
/// </summary>
public class WarInstance {
	public const float WarExhaustTrendCap = 5f;

	private readonly Empire attacker;
	private readonly Empire defender;

	public WarInstance(Empire attacker, Empire defender) {
		this.attacker = attacker;
		this.defender = defender;
	}

	/// <summary>The trend on the attacker's side, as a fraction a turn.</summary>
	public float ExhaustTrend { get; private set; }

	public bool Opposes(Empire empire, Empire otherEmpire) {
		return (empire == this.attacker && otherEmpire == this.defender) || (empire == this.defender && otherEmpire == this.attacker);
	}

	public WarGroup.Role GetRole(Empire empire) {
		return empire == this.attacker ? WarGroup.Role.Attacker : WarGroup.Role.Defender;
	}

	public void ChangeExhaustTrend(float difference) {
		this.ExhaustTrend = UnityEngine.Mathf.Clamp(this.ExhaustTrend + difference / 100f, -WarExhaustTrendCap / 100f, WarExhaustTrendCap / 100f);
	}
}
