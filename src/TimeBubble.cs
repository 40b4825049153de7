/// <summary>
/// A time bubble that an empire placed on a node of the galaxy.
/// </summary>
public class TimeBubble {
}
