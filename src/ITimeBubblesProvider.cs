using System.Collections.Generic;

/// <summary>
/// A wrapper of a node of the galaxy that lists the time bubbles there.
/// </summary>
public interface ITimeBubblesProvider {
	IEnumerable<GuiTimeBubble> GetTimeBubbles();
}
