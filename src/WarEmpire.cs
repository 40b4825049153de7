/// <summary>
/// An empire in a war.
/// </summary>
public class WarEmpire {
	public WarEmpire(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }
}
