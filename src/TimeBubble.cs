/// <summary>
/// A time bubble that an empire holds over a node of the galaxy.
/// </summary>
public class TimeBubble {
	public Empire Empire { get; private set; }

	public NodePosition NodePosition { get; private set; }
}
