/// <summary>
/// Who plays an empire: the local player at this screen, or the AI.
/// </summary>
public enum PlayerType {
	Graphical,
	AI,
}
