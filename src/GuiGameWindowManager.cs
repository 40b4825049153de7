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

	public UnityEngine.Vector3 ViewedGalaxyPosition { get; private set; }

	public bool NotificationAutoPopupDisabled { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IGuiGameWindowService>(this);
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

	public void RequestGalaxyOverviewViewLevel(Fleet fleet) {
		this.ViewedGalaxyPosition = fleet.GalaxyPosition;
		if (this.GalaxyViewLevel != ViewLevel.Galaxy) {
			this.GalaxyViewLevel = ViewLevel.Galaxy;
			this.NotificationAutoPopupDisabled = false;
		}
	}

	/// <summary>The player acts in the turn's main state, once its orders are executed.</summary>
	public bool IsCurrentClientStateReady() {
		return Services.GetService<IEndTurnService>().CanEndTurn();
	}

	protected override void Releasing() {
		Services.RemoveService<IGuiGameWindowService>();
		base.Releasing();
	}
}
