/// <summary>
/// The wars between the game's empires.
/// </summary>
public interface IDiplomaticWarRepositoryService {
	bool TryGetWarInstanceOpposingEmpires(Empire empire, Empire otherEmpire, out WarInstance warInstance);
}
