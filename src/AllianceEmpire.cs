/// <summary>
/// An empire's membership of an alliance.
/// </summary>
public class AllianceEmpire {
	public AllianceEmpire(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }
}
