using System;
using UnityEngine;

/// <summary>
/// The GUI's game window: the level and target of the galaxy view, whether the notifications open
/// by themselves, the game client's state, the screens that cover the view, and the game's saving.
/// </summary>
public interface IGuiGameWindowService {
	event EventHandler SavingStatusChanged;

	event EventHandler ScreenVisibilityChanged;

	bool NotificationAutoPopupDisabled { get; }

	Type CurrentGameClientStateType { get; }

	bool CanEndTurnByShortcut { get; }

	bool IsAnyScreenVisible { get; }

	bool IsSaving { get; }

	/// <summary>Notifications open by themselves again once the galaxy view changes its level.</summary>
	void DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange();

	void RequestStarSystemManagementViewLevel(GameEntityGUID starSystemGUID);

	/// <summary>Whether a modal window shows.</summary>
	bool IsAnyModalVisible { get; }

	/// <summary>Whether the galaxy view is at its normal level, out of the scan view.</summary>
	bool IsInNormalView { get; }

	/// <summary>The galaxy view looks at the whole galaxy, centred on a position.</summary>
	void RequestGalaxyOverviewViewLevel(Vector3 position);

	void ToggleScanView();

	void RequestGalaxyOverviewViewLevel(Fleet fleet);

	/// <summary>Whether the game client is in a state in which the player may act.</summary>
	bool IsCurrentClientStateReady();
}
