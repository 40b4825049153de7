/// <summary>
/// An empire's membership of an alliance.
/// </summary>
public class AllianceEmpire {
	public Empire Empire { get; private set; }
}
