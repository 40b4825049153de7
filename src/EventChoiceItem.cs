using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// An item of a narrative event window's choice table: an objective set of the quest's step, with
/// its title and what it gives; switching its toggle tells the window that it was selected.
/// </summary>
public class EventChoiceItem : GuiBehaviour {
	public AgeControlToggle Toggle;
	public AgePrimitiveLabel TitleLabel;
	public AgePrimitiveLabel EffectsLabel;
	private GameObject parent;

	public QuestObjectiveSet ObjectiveSet { get; private set; }

	public void Bind(Quest quest, QuestStep step, QuestObjectiveSet objectiveSet, GameObject parent, int index, int choiceCount, float delay) {
		this.ObjectiveSet = objectiveSet;
		this.parent = parent;
		this.TitleLabel.Text = quest.Localize(objectiveSet.Definition.Title ?? step.Name);
		this.EffectsLabel.Text = string.Join("\n", objectiveSet.StartActionsPreview.Select(action => action.ToGuiString(true)));
		this.Toggle.OnSwitchObject = this.gameObject;
		this.Toggle.OnSwitchMethod = "OnSwitchCb";
		this.AgeTransform.AgeFirstModifierSet.ModifierItems[0].StartDelay = delay;
	}

	public void Unbind() {
		this.ObjectiveSet = null;
		this.parent = null;
	}

	public void Select() {
		this.Toggle.State = true;
	}

	public void Hide() {
		this.AgeTransform.Visible = false;
	}

	public void ShowAndFade() {
		this.AgeTransform.Visible = true;
		this.AgeTransform.StartAllModifiers(true, false);
	}

	private void OnSwitchCb(GameObject obj = null) {
		this.parent.SendMessage("OnChoiceSelected", this);
	}
}
