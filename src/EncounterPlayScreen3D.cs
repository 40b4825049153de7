using Amplitude.Unity.Gui;

/// <summary>
/// The plan window's 3D view of the two sides' flotillas. The renderer is not in this build: the
/// view keeps the groups that it shows, while it is shown, and draws nothing.
/// </summary>
public class EncounterPlayScreen3D : GuiBehaviour {
	public EncounterGroup PlayerEncounterGroup { get; private set; }

	public EncounterGroup EnemyEncounterGroup { get; private set; }

	public void OnShow(ISelectedEncounterPlayProvider selectedEncounterPlayProvider, EncounterGroup playerEncounterGroup, EncounterGroup enemyEncounterGroup, bool isPlayerSetup, string tutorialKeyPrefix) {
		this.BindEncounterGroup(playerEncounterGroup, enemyEncounterGroup, isPlayerSetup, tutorialKeyPrefix);
	}

	public void BindEncounterGroup(EncounterGroup playerEncounterGroup, EncounterGroup enemyEncounterGroup, bool isPlayerSetup, string tutorialKeyPrefix) {
		this.PlayerEncounterGroup = playerEncounterGroup;
		this.EnemyEncounterGroup = enemyEncounterGroup;
	}

	public void Refresh() {
	}

	public void OnHide() {
		this.PlayerEncounterGroup = null;
		this.EnemyEncounterGroup = null;
	}
}
