/// <summary>
/// The GUI's game window: the level and target of the galaxy view, and whether the notifications
/// open by themselves.
/// </summary>
public interface IGuiGameWindowService {
	bool NotificationAutoPopupDisabled { get; }

	/// <summary>Notifications open by themselves again once the galaxy view changes its level.</summary>
	void DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange();

	void RequestStarSystemManagementViewLevel(GameEntityGUID starSystemGUID);

	/// <summary>Whether the game client is ready for the player's actions: its turn can end.</summary>
	bool IsCurrentClientStateReady();
}
