using Amplitude.Unity.Event;

/// <summary>
/// What a constellation's ownership status reads from its manager: the galaxy, the repositories of
/// colonies and alliances, the event service, and the colonies that a holder needs at least.
/// </summary>
public interface IConstellationOwnershipStatusClient {
	IAllianceRepositoryService AllianceRepository { get; }

	IColonizedStarSystemRepositoryService ColonizedStarSystemRepository { get; }

	IEventService EventService { get; }

	Galaxy Galaxy { get; }

	int MinimalColoniesCount { get; }
}
