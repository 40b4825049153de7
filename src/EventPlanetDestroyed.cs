using Amplitude;

/// <summary>
/// An empire's fleet destroyed a planet: the planet's types before, whether it was colonized, and
/// the id of the empire that colonized it (zero for none).
/// </summary>
public class EventPlanetDestroyed : GameEvent {
	public EventPlanetDestroyed(Empire empire, Fleet fleet, Planet planet, StaticString planetType, StaticString planetGameplayType, bool wasColonized, ulong colonizedBy) : base(empire) {
		this.Fleet = fleet;
		this.Planet = planet;
		this.PlanetType = planetType;
		this.PlanetGameplayType = planetGameplayType;
		this.WasColonized = wasColonized;
		this.ColonizedBy = colonizedBy;
	}

	public Fleet Fleet { get; private set; }

	public Planet Planet { get; private set; }

	public StaticString PlanetType { get; private set; }

	public StaticString PlanetGameplayType { get; private set; }

	public bool WasColonized { get; private set; }

	public ulong ColonizedBy { get; private set; }
}
