/// <summary>
/// What the GUI shows of a time bubble.
/// </summary>
public class GuiTimeBubble {
	public GuiTimeBubble(TimeBubble timeBubble) {
		this.TimeBubble = timeBubble;
	}

	public TimeBubble TimeBubble { get; private set; }
}
