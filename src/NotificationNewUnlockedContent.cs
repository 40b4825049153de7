using System;
using Amplitude;

/// <summary>
/// The notification of a content newly unlocked for the player.
/// </summary>
public class NotificationNewUnlockedContent : GuiNotification {
	public NotificationNewUnlockedContent(EventNewUnlockedContent raisedEvent) : base(raisedEvent.Empire) {
		this.UnlockedContentName = raisedEvent.UnlockedContentName;
	}

	public StaticString UnlockedContentName { get; private set; }

	public override Type WindowType {
		get { return typeof(NewUnlockedContentNotificationWindow); }
	}
}
