using System;

/// <summary>
/// The influence of the empires' fleets over the galaxy, and its updates.
/// </summary>
public interface IInfluenceService {
	event EventHandler<InfluenceUpdatedEventArgs> InfluenceUpdated;
}
