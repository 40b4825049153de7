using System.Collections;
using Amplitude.Unity.Framework;

/// <summary>
/// The GUI's game window: the galaxy view's level and the node that it looks at, and the pause of
/// the notifications' popping up until the view changes its level.
/// </summary>
public class GuiGameWindowManager : Manager, IGuiGameWindowService {
	public enum ViewLevel {
		Galaxy,
		StarSystemManagement,
	}

	public ViewLevel GalaxyViewLevel { get; private set; }

	public GameEntityGUID ViewedStarSystemGUID { get; private set; }

	public bool NotificationAutoPopupDisabled { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IGuiGameWindowService>(this);
	}

	public bool IsCurrentClientStateReady() {
		return Services.GetService<IEndTurnService>().CanEndTurn();
	}

	public void DisableNotificationAutoPopupUntilNextGalaxyViewLevelChange() {
		this.NotificationAutoPopupDisabled = true;
	}

	public void RequestStarSystemManagementViewLevel(GameEntityGUID starSystemGUID) {
		this.ViewedStarSystemGUID = starSystemGUID;
		if (this.GalaxyViewLevel != ViewLevel.StarSystemManagement) {
			this.GalaxyViewLevel = ViewLevel.StarSystemManagement;
			this.NotificationAutoPopupDisabled = false;
		}
	}

	protected override void Releasing() {
		Services.RemoveService<IGuiGameWindowService>();
		base.Releasing();
	}
}
