using Amplitude;

/// <summary>
/// The empire that holds what quests put in the galaxy for no player.
/// </summary>
public class LesserEmpire : Empire {
	public LesserEmpire(int index, StaticString name) : base(index, name) {
	}
}
