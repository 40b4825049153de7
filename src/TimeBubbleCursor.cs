/// <summary>
/// The cursor of the galaxy view with which the player places a time bubble.
/// </summary>
public class TimeBubbleCursor {
}
