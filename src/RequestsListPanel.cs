using Amplitude.Unity.Gui;

/// <summary>
/// The kinds of coordination requests between allies that the player may show, a toggle each, by
/// the end turn window's request toggle; a game begins with none shown.
/// </summary>
public class RequestsListPanel : GuiPanel {
	public AgeControlToggle[] RequestToggles;

	public void OnGameCreated() {
		this.ResetToggles();
	}

	public void OnGameReleasing() {
		this.ResetToggles();
	}

	public void ChangeEnableToggles(bool enable) {
		foreach (AgeControlToggle toggle in this.RequestToggles) {
			toggle.Enable = enable;
		}
	}

	public void ResetToggles() {
		foreach (AgeControlToggle toggle in this.RequestToggles) {
			toggle.State = false;
		}
	}

	public void BuildToggleTooltips() {
		foreach (AgeControlToggle toggle in this.RequestToggles) {
			toggle.AgeTransform.AgeTooltip.Content = Gui.Localize(toggle.State ? "%CoordinationToolsButtonRequestsHideTooltip" : "%CoordinationToolsButtonRequestsShowTooltip");
		}
	}
}
