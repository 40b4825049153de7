using Amplitude;

/// <summary>
/// An empire that no player leads, such as a minor faction or the flag that privateers fly, and
/// that holds what quests put in the galaxy for no player; its guards blockade every other
/// empire's star systems.
/// </summary>
public class LesserEmpire : Empire {
	public LesserEmpire(int index, StaticString name) : base(index, name) {
	}
}
