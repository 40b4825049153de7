/// <summary>
/// The galaxy of a game: its constellations, and the seed from which it was generated.
/// </summary>
public class Galaxy {
	public Galaxy(int seed, Constellation[] constellations) {
		this.Seed = seed;
		this.Constellations = constellations;
	}

	public int Seed { get; private set; }

	public Constellation[] Constellations { get; private set; }
}
