/// <summary>
/// A quest filter of entities other than the one that a quest variable names.
/// </summary>
public class QuestFilterDifferentEntity {
	public string EntityVarName { get; set; }

	public bool Check(IGameEntity entity, IGameEntity otherEntity) {
		return entity.GUID != otherEntity.GUID;
	}
}
