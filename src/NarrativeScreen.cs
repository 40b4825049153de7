using Amplitude.Unity.Gui;

/// <summary>
/// The screen of the player's quests, on the quest selected: its title and current objective.
/// </summary>
public class NarrativeScreen : GuiWindow {
	public ActiveEventItem SelectedQuestItem;

	public void PreselectQuest(Quest quest) {
		this.SelectedQuestItem.Bind(quest, quest.GetCurrentStep(), quest.GetCurrentStep().GetOwnObjectiveSet());
		this.Dirty = true;
	}
}
