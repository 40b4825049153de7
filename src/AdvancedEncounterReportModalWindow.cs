/*
 * Fills the battle report when it begins to show: it takes the player's group and the enemy's from
 * the notification's encounter by their indices, then binds each side's panel to its own group and
 * to the opposing group's leader empire, and shows both panels.
 */
using Amplitude.Unity.Gui;

/// <summary>
/// The advanced report of a battle: the ships of each side, with what became of them.
/// </summary>
public class AdvancedEncounterReportModalWindow : GuiModalWindow {
	public PlayerBattleGroupReportPanel LeftBattleGroupReportPanel;

	public EnemyBattleGroupReportPanel RightBattleGroupReportPanel;

	public NotificationBattleReport NotificationBattleReport { get; set; }

	protected override void OnBeginShow(bool instant) {
		base.OnBeginShow(instant);
		// NotificationBattleReport must be set before the window shows, and both group indices
		// must be valid positions in Encounter.Groups.
		EncounterGroup playerEncounterGroup = this.NotificationBattleReport.Encounter.Groups[this.NotificationBattleReport.LeftEmpireGroupIndex];
		EncounterGroup enemyEncounterGroup = this.NotificationBattleReport.Encounter.Groups[this.NotificationBattleReport.RightEmpireGroupIndex];
		this.LeftBattleGroupReportPanel.Bind(playerEncounterGroup, enemyEncounterGroup.Leader.Empire);
		this.RightBattleGroupReportPanel.Bind(enemyEncounterGroup, playerEncounterGroup.Leader.Empire);
		this.LeftBattleGroupReportPanel.Show(true);
		this.RightBattleGroupReportPanel.Show(true);
	}
}
