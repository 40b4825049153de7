/// <summary>
/// A wrapper that lists the ownerships of a place, one for each empire that holds part of it.
/// </summary>
public interface IOwnershipsProvider {
}
