/// <summary>
/// A war between two groups of empires: the attackers, who declared it, and the defenders. Its
/// battles change its war exhaust trend (in percent a turn, on the attackers' side), up to the cap.
/// </summary>
public class WarInstance {
	public const float WarExhaustTrendCap = 5f;

	public WarInstance(Empire attacker, Empire defender) {
		this.AttackerGroup = new WarEmpire[] { new WarEmpire(attacker) };
		this.DefenderGroup = new WarEmpire[] { new WarEmpire(defender) };
	}

	public WarEmpire[] AttackerGroup { get; private set; }

	public WarEmpire[] DefenderGroup { get; private set; }

	/// <summary>The trend on the attackers' side, as a fraction a turn.</summary>
	public float ExhaustTrend { get; private set; }

	public bool Opposes(Empire empire, Empire otherEmpire) {
		Empire attacker = this.AttackerGroup[0].Empire;
		Empire defender = this.DefenderGroup[0].Empire;
		return (empire == attacker && otherEmpire == defender) || (empire == defender && otherEmpire == attacker);
	}

	public WarGroup.Role GetRole(Empire empire) {
		return empire == this.AttackerGroup[0].Empire ? WarGroup.Role.Attacker : WarGroup.Role.Defender;
	}

	public void ChangeExhaustTrend(float difference) {
		this.ExhaustTrend = UnityEngine.Mathf.Clamp(this.ExhaustTrend + difference / 100f, -WarExhaustTrendCap / 100f, WarExhaustTrendCap / 100f);
	}
}
