using System;

/// <summary>
/// The notification of a narrative event that the player has completed.
/// </summary>
public class NotificationNarrativeEventCompleted : GuiNotification {
	public NotificationNarrativeEventCompleted(EventQuestCompleted raisedEvent) : base(raisedEvent.Empire) {
		this.Quest = raisedEvent.Quest;
	}

	public Quest Quest { get; private set; }

	public override Type WindowType {
		get { return typeof(NarrativeEventCompletedNotificationWindow); }
	}

	public override string GetTitle() {
		return Gui.GetGuiElement(this.Quest.GuiElementName).Title;
	}
}
