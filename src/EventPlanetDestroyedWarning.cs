using Amplitude;

/// <summary>
/// Another empire's fleet destroyed a planet of a star system where the empire is.
/// </summary>
public class EventPlanetDestroyedWarning : GameEvent {
	public EventPlanetDestroyedWarning(Empire empire, Fleet fleet, Planet planet, StaticString planetType) : base(empire) {
		this.Fleet = fleet;
		this.Planet = planet;
		this.PlanetType = planetType;
	}

	public Fleet Fleet { get; private set; }

	public Planet Planet { get; private set; }

	public StaticString PlanetType { get; private set; }
}
