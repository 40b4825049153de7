using System;
using Amplitude;

/// <summary>
/// The notification of a downloadable content new to the player.
/// </summary>
public class NotificationNewDownloadableContent : GuiNotification {
	public NotificationNewDownloadableContent(EventNewDownloadableContent raisedEvent) : base(raisedEvent.Empire) {
		this.DownloadableContentName = raisedEvent.DownloadableContentName;
	}

	public StaticString DownloadableContentName { get; private set; }

	public override Type WindowType {
		get { return typeof(NewDownloadableContentNotificationWindow); }
	}
}
