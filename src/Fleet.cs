using Amplitude;

/// <summary>
/// A fleet of an empire, at a star system.
/// </summary>
public class Fleet {
	public Fleet(StaticString name, Empire empire, StarSystemNode starSystemNode) {
		this.Name = name;
		this.Empire = empire;
		this.StarSystemNode = starSystemNode;
	}

	public StaticString Name { get; private set; }

	public Empire Empire { get; private set; }

	public StarSystemNode StarSystemNode { get; private set; }
}
