/// <summary>
/// What the game's start uses to choose the local player's controller.
/// </summary>
public interface IPlayerControllerRepositoryControl {
	void SetActivePlayerController(PlayerController playerController);
}
