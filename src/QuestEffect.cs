/// <summary>
/// An effect that a quest has put on the game, for its remaining turns.
/// </summary>
public class QuestEffect : IGameEntity {
	public GameEntityGUID GUID { get; private set; }

	public QuestEffectDefinition EffectDefinition { get; private set; }

	public int RemainingTurns { get; set; }
}
