using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's wrapper of a quest: its title and image, and what it shows of the quest's current
/// step.
/// </summary>
public class GuiQuest {
	public GuiQuest(Quest quest) {
		this.Quest = quest;
		this.CurrentStepGuiElement = new StepGuiElement(quest, quest.GetCurrentStep());
	}

	public Quest Quest { get; private set; }

	public StepGuiElement CurrentStepGuiElement { get; private set; }

	public string Title {
		get { return this.Quest.Localize(Gui.GetTitle(this.Quest.GuiElementName)); }
	}

	public static GuiQuest Create(Quest quest) {
		return new GuiQuest(quest);
	}

	public Texture2D GetImage(StaticString size) {
		return Gui.GetTexture(this.Quest.GuiElementName, size);
	}

	/// <summary>The label shows the objective set's title, or the name of its step when it has none.</summary>
	public void SetupObjectiveTitle(QuestObjectiveSet objectiveSet, AgePrimitiveLabel titleLabel, AgePrimitiveLabel label, AgePrimitiveImage image, bool withStep, bool localize) {
		label.Text = this.Quest.Localize(objectiveSet.Definition.Title ?? this.Quest.GetCurrentStep().Name);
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
