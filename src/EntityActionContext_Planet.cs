/// <summary>
/// The context of an entity action on a planet.
/// </summary>
public class EntityActionContext_Planet : EntityActionContext_IGameEntity {
	public EntityActionContext_Planet(Planet planet) : base(planet) {
	}

	protected EntityActionContext_Planet() {
	}

	public Planet Planet {
		get { return this.IGameEntity as Planet; }
	}
}
