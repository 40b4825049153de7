using Amplitude;

/// <summary>
/// The empire of a minor faction, which no player leads: the major empires deal with it through
/// the minor diplomacy actions, until one of them assimilates it.
/// </summary>
public class MinorEmpire : Empire {
	public MinorEmpire(int index, StaticString name) : base(index, name) {
	}

	/// <summary>The empire that assimilated the minor faction, if one has.</summary>
	public Empire AssimilatingEmpire { get; set; }
}
