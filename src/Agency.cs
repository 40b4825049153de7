/// <summary>
/// A department of an empire, which runs one part of its affairs.
/// </summary>
public abstract class Agency {
	protected Agency(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }
}
