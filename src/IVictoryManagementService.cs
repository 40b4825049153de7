/// <summary>
/// Gives the victory achieved and the default victory, and offers a client call to refresh empire
/// ranks.
/// </summary>
public interface IVictoryManagementService {
	VictoryConditionDefinition AchievedVictory { get; }

	VictoryConditionDefinition DefaultVictory { get; }

	void ClientRefreshEmpireRanks();
}
