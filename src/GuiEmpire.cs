using Amplitude;

/// <summary>
/// What the GUI shows of an empire: the name of its leader, which its own player reads as "you".
/// </summary>
public class GuiEmpire {
	public GuiEmpire(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }

	/// <summary>The leader's name as the entity of the empire shows it to the observer.</summary>
	public string GetLeaderName(GameEntityGUID entityGUID, Empire observer, bool colorized, bool useYouTitle, bool shortName, string youTitle) {
		return this.GetLeaderName(observer, colorized, useYouTitle, shortName, false, youTitle);
	}

	/// <summary>
	/// The leader's name as the observer reads it: the you-title when the observer is the empire and
	/// that title is asked for. There is no art, so nothing is coloured; names have no short form.
	/// </summary>
	public string GetLeaderName(Empire observer, bool colorized, bool useYouTitle, bool shortName, bool withAlliance, string youTitle) {
		return useYouTitle && observer == this.Empire ? Gui.Localize(youTitle) : this.Empire.LocalizedName;
	}
}
