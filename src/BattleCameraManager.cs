/// <summary>
/// The camera of the battle screen's 3D view, which the engine's scene would hold: the modes that it
/// is switched to.
/// </summary>
public static class BattleCameraManager {
	public enum Mode {
		Static,
		MouseControlled,
		Auto,
	}
}
