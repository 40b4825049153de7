using System;

/// <summary>
/// The notification of a narrative event that has begun for the player: its quest, whether its
/// first step offers a choice, and where the player's choice stands.
/// </summary>
public class NotificationNarrativeEventBegun : GuiNotification {
	public NotificationNarrativeEventBegun(EventQuestBegun raisedEvent) : base(raisedEvent.Empire) {
		this.Quest = raisedEvent.Quest;
		this.HasChoice = this.Quest != null && this.Quest.QuestDefinition.Steps[0].Choice != null;
	}

	public enum ChoiceProcessingState {
		NotChosen,
		ChoiceSelected,
		Chosen,
	}

	public Quest Quest { get; private set; }

	public bool HasChoice { get; private set; }

	public ChoiceProcessingState ChoiceState { get; set; }

	public override Type WindowType {
		get { return typeof(NarrativeEventBegunNotificationWindow); }
	}

	public override string GetTitle() {
		return this.Quest != null ? Gui.GetGuiElement(this.Quest.GuiElementName).Title : base.GetTitle();
	}
}
