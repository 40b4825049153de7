using System;

/// <summary>
/// The notification of an outpost of the player's that has become a colony, at its node.
/// </summary>
public class NotificationOutpostToColony : GuiNotification {
	public NotificationOutpostToColony(EventOutpostToColony raisedEvent) : base(raisedEvent.Empire) {
		this.GameNode = raisedEvent.ColonizedStarSystem.Node;
	}

	public GameNode GameNode { get; private set; }

	public override Type WindowType {
		get { return typeof(OutpostToColonyNotificationWindow); }
	}

	public override bool HasLocation {
		get { return true; }
	}

	public override void ShowLocation() {
		Gui.GuiGameWindowService.RequestStarSystemManagementViewLevel(this.GameNode.GUID);
	}

	public override string GetDescription() {
		return Gui.Localize(base.GetDescription()) + " " + this.GameNode.LocalizedName;
	}
}
