using Amplitude.Unity.Gui;

/// <summary>
/// The screen of a battle played in its 3D view, which the engine's scene would hold: it keeps the
/// mode that the player switches its camera to. No battle of this game plays there: its battles are
/// fought as the turn ends.
/// </summary>
public class BattleScreen : GuiWindow {
	public BattleCameraManager.Mode CameraMode { get; private set; }

	private void OnSwitchCameraModeCb(int selection) {
		this.CameraMode = (BattleCameraManager.Mode)selection;
	}
}
