/// <summary>
/// The GUI's game window: the level and target of the galaxy view, and whether the notifications
/// open by themselves.
/// </summary>
public interface IGuiGameWindowService {
	bool NotificationAutoPopupDisabled { get; }

	/// <summary>Notifications open by themselves again once the galaxy view changes its level.</summary>
	void DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange();

	void RequestStarSystemManagementViewLevel(GameEntityGUID starSystemGUID);

	void RequestGalaxyOverviewViewLevel(Fleet fleet);

	/// <summary>Whether the game client is in a state in which the player may act.</summary>
	bool IsCurrentClientStateReady();
}
