/// <summary>
/// The GUI's wrapper of a quest: what it shows of the quest's current step.
/// </summary>
public class GuiQuest {
	private GuiQuest(Quest quest) {
		this.Quest = quest;
		this.CurrentStepGuiElement = new StepGuiElement(quest, quest.GetCurrentStep());
	}

	public Quest Quest { get; private set; }

	public StepGuiElement CurrentStepGuiElement { get; private set; }

	public static GuiQuest Create(Quest quest) {
		return new GuiQuest(quest);
	}

	/// <summary>What the GUI shows of a quest step: the keys of its objective sets' texts.</summary>
	public class StepGuiElement {
		public StepGuiElement(Quest quest, QuestStep step) {
			this.ObjectivesSets = new ObjectiveSetGuiElement[step.ObjectiveSets.Length];
			for (int index = 0; index < this.ObjectivesSets.Length; index++) {
				this.ObjectivesSets[index] = new ObjectiveSetGuiElement { OnlyChoiceTooltipKey = string.Format("%{0}{1}ObjectiveSet{2}OnlyChoiceTooltip", quest.GuiElementName, step.Name, index) };
			}
		}

		public ObjectiveSetGuiElement[] ObjectivesSets { get; private set; }
	}

	public class ObjectiveSetGuiElement {
		public string OnlyChoiceTooltipKey { get; set; }
	}
}
