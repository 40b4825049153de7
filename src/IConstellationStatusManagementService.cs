using System.Collections.Generic;

/// <summary>
/// The ownership status of each constellation of the galaxy.
/// </summary>
public interface IConstellationStatusManagementService {
	IEnumerable<IConstellationOwnershipStatus> ConstellationStatuses { get; }
}
