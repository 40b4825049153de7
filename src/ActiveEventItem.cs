using Amplitude.Unity.Gui;

/// <summary>
/// An item that shows a quest under way: its title, and the objective of its step.
/// </summary>
public class ActiveEventItem : GuiBehaviour {
	public AgePrimitiveLabel TitleLabel;
	public AgePrimitiveLabel ObjectiveLabel;

	public Quest Quest { get; private set; }

	public void Bind(Quest quest, QuestStep step, QuestObjectiveSet objectiveSet) {
		this.Quest = quest;
		GuiQuest guiQuest = GuiQuest.Create(quest);
		this.TitleLabel.Text = guiQuest.Title;
		guiQuest.SetupObjectiveTitle(objectiveSet, null, this.ObjectiveLabel, null, false, true);
	}

	public void Unbind() {
		this.Quest = null;
	}
}
