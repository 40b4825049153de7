/// <summary>
/// The report of the player's side of a battle.
/// </summary>
public class PlayerBattleGroupReportPanel : BattleGroupReportPanel {
}
