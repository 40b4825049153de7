/// <summary>
/// What the game's analytics are told of.
/// </summary>
public enum PrismDataType {
	BattleUsedAdvancedReport,
	BattleRewatched,
}
