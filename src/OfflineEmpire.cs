/*
 * Captures a major empire's name, and whether it is the active player's, at construction, so the
 * summary no longer needs the live empire. SerializeAttributes both writes and reads these two
 * values as attributes.
 */
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// What an end-game summary keeps of a major empire: its name, and whether the local player
/// played it.
/// </summary>
public class OfflineEmpire : ISerializable {
	public OfflineEmpire() {
	}

	public OfflineEmpire(MajorEmpire empire) {
		this.Name = empire.Name;
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		// False when the controller service is missing or has no active controller, as when no
		// player is active.
		this.IsPlayer = playerControllerRepositoryService != null && playerControllerRepositoryService.ActivePlayerController != null && playerControllerRepositoryService.ActivePlayerController.Empire == empire;
	}

	public StaticString Name { get; private set; }

	public bool IsPlayer { get; private set; }

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		this.Name = serializer.SerializeAttribute("Name", this.Name);
		this.IsPlayer = serializer.SerializeAttribute("IsPlayer", this.IsPlayer);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}
}
