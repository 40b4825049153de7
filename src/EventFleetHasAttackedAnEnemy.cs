/// <summary>
/// A fleet of the empire has attacked another empire's, as a privateer or not.
/// </summary>
public class EventFleetHasAttackedAnEnemy : GameEvent {
	public EventFleetHasAttackedAnEnemy(Empire empire, Empire attackedEmpire, bool involvesPrivateers) : base(empire) {
		this.AttackedEmpire = attackedEmpire;
		this.InvolvesPrivateers = involvesPrivateers;
	}

	public Empire AttackedEmpire { get; private set; }

	public bool InvolvesPrivateers { get; private set; }
}
