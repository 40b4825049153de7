using System;

/// <summary>
/// The notification of a battle of the player's fleets that was fought: its report.
/// </summary>
public class NotificationBattleReport : NotificationEncounter {
	public NotificationBattleReport(EventBattleReport raisedEvent) : base(raisedEvent) {
	}

	public override Type WindowType {
		get { return typeof(BattleReportNotificationWindow); }
	}
}
