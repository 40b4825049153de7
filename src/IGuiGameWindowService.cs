/// <summary>
/// The GUI's game window: here, whether the notifications open by themselves.
/// </summary>
public interface IGuiGameWindowService {
	/// <summary>Notifications open by themselves again once the galaxy view changes its level.</summary>
	void DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange();
}
