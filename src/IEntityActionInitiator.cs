/// <summary>
/// An entity of the game that initiates entity actions (an empire, a fleet), with the index of the
/// empire whose department runs them.
/// </summary>
public interface IEntityActionInitiator : IGameEntity {
	int EmpireIndex { get; }
}
