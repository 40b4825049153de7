using System;
using System.Collections;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's game window: the galaxy view's level and the node or position that it looks at, its
/// scan view, whether a modal window shows, and the pause of the notifications' popping up until
/// the view changes its level. It keeps the game client's state, and tells whether the fleets
/// screen covers the view (no game is saved here). When a game is created, it shows the end turn
/// window, told of the player's empire, and the window stays up.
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

	public event EventHandler SavingStatusChanged;

	public event EventHandler ScreenVisibilityChanged;

	public Type CurrentGameClientStateType { get; private set; }

	/// <summary>The player's shortcut ends the turn from the galaxy view, when no screen covers it.</summary>
	public bool CanEndTurnByShortcut {
		get { return !this.IsAnyScreenVisible; }
	}

	public bool IsAnyScreenVisible {
		get {
			FleetsScreen fleetsScreen = Gui.GuiService.GetWindow<FleetsScreen>(false);
			return fleetsScreen != null && fleetsScreen.Visible;
		}
	}

	public bool IsSaving {
		get { return false; }
	}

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
		yield return this.BindService<IEndTurnService>(service => service.GameClientStateChange += this.EndTurnService_GameClientStateChange);
		yield return this.BindService<IGameService>(service => service.GameChange += this.GameService_GameChange);
		Services.AddService<IGuiGameWindowService>(this);
	}

	/// <summary>The player acts in the turn's main state, once its orders are executed.</summary>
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

	public void RequestGalaxyOverviewViewLevel(Fleet fleet) {
		this.RequestGalaxyOverviewViewLevel(fleet.GalaxyPosition);
	}

	protected override void Releasing() {
		Services.RemoveService<IGuiGameWindowService>();
		base.Releasing();
	}

	private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e) {
		this.CurrentGameClientStateType = e.GameClientStateType;
	}

	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		if (e.Action == GameChangeAction.Load) {
			this.StartCoroutine(this.ShowEndTurnWindow());
		}
	}

	/// <summary>A frame after the game's creation, once the GUI service has told its windows of it.</summary>
	private IEnumerator ShowEndTurnWindow() {
		yield return null;
		EndTurnWindow endTurnWindow = Gui.GuiService.GetWindow<EndTurnWindow>(true);
		endTurnWindow.gameObject.SendMessage("OnPlayerEmpireChanged", Gui.PlayerEmpire);
		Gui.GuiService.ShowWindow(endTurnWindow, false);
	}

	private void SetGalaxyViewLevel(ViewLevel level) {
		if (this.GalaxyViewLevel != level) {
			this.GalaxyViewLevel = level;
			this.NotificationAutoPopupDisabled = false;
		}
	}
}
