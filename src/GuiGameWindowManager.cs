using System.Collections;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's game window: the galaxy view's level and the node or position that it looks at, its
/// scan view, whether a modal window shows, and the pause of the notifications' popping up until
/// the view changes its level.
/// </summary>
public class GuiGameWindowManager : Manager, IGuiGameWindowService {
	public enum ViewLevel {
		Galaxy,
		StarSystemManagement,
		GalaxyOverview,
	}

	public ViewLevel GalaxyViewLevel { get; private set; }

	public GameEntityGUID ViewedStarSystemGUID { get; private set; }

	public bool NotificationAutoPopupDisabled { get; private set; }

	public Vector3 ViewedPosition { get; private set; }

	public bool IsScanViewActive { get; private set; }

	public bool IsAnyModalVisible {
		get { return UnityEngine.Object.FindObjectsOfType<GuiModalWindow>().Any(window => window.Visible); }
	}

	public bool IsInNormalView {
		get { return this.GalaxyViewLevel == ViewLevel.Galaxy && !this.IsScanViewActive; }
	}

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
		this.SetGalaxyViewLevel(ViewLevel.StarSystemManagement);
	}

	public void RequestGalaxyOverviewViewLevel(Vector3 position) {
		this.ViewedPosition = position;
		this.SetGalaxyViewLevel(ViewLevel.GalaxyOverview);
	}

	public void ToggleScanView() {
		this.IsScanViewActive = !this.IsScanViewActive;
	}

	protected override void Releasing() {
		Services.RemoveService<IGuiGameWindowService>();
		base.Releasing();
	}

	private void SetGalaxyViewLevel(ViewLevel level) {
		if (this.GalaxyViewLevel != level) {
			this.GalaxyViewLevel = level;
			this.NotificationAutoPopupDisabled = false;
		}
	}
}
