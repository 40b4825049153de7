using Amplitude;

/// <summary>
/// The window of a battle set up for the player's fleets: it tells of the battle and opens the plan
/// window for it. The choice to watch space battles is kept in the application's registry.
/// </summary>
public class BattleSetupNotificationWindow : NotificationWindow {
	public static readonly StaticString WatchSpaceBattleToggleRegistryPath = "Settings/Game/WatchSpaceBattle";

	protected override void OnBeginShow(bool instant) {
		base.OnBeginShow(instant);
		AdvancedEncounterPlayModalWindow window = Gui.GuiService.GetWindow<AdvancedEncounterPlayModalWindow>(true);
		// A plan window that shows another battle lets it go before it shows this one.
		Gui.GuiService.HideWindow(window, true);
		window.NotificationBattleSetup = (NotificationBattleSetup)this.GuiNotification;
		Gui.GuiService.ShowWindow(window, false);
	}

	/// <summary>The plan window that it opened shows a battle of the game released: it hides with it.</summary>
	protected override void OnGameReleasing() {
		base.OnGameReleasing();
		Gui.GuiService.HideWindow<AdvancedEncounterPlayModalWindow>();
	}
}
