/// <summary>
/// A war between two groups of empires: the attackers, who declared it, and the defenders.
/// </summary>
public class WarInstance {
	public WarInstance(Empire attacker, Empire defender) {
		this.AttackerGroup = new WarEmpire[] { new WarEmpire(attacker) };
		this.DefenderGroup = new WarEmpire[] { new WarEmpire(defender) };
	}

	public WarEmpire[] AttackerGroup { get; private set; }

	public WarEmpire[] DefenderGroup { get; private set; }
}
