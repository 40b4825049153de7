/// <summary>
/// The positions of the galaxy's nodes: the distance between two.
/// </summary>
public interface IPositioningService {
	float GetDistance(GameNode from, GameNode to);
}
