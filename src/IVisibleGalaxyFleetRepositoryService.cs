using System.Collections.Generic;

/// <summary>
/// The fleets that the galaxy's 3D view shows in space; the engine's scene would hold them.
/// </summary>
public interface IVisibleGalaxyFleetRepositoryService {
	IList<GalaxyFleet> GalaxyFleets { get; }
}
