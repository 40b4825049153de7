using Amplitude;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The GUI's wrapper of an empire: its colour, its image, its leader's name as an empire sees it,
/// and the war exhaust trend of its war with another empire.
/// </summary>
public class GuiEmpire {
	public GuiEmpire(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }

	public Color Color {
		get { return this.Empire.Color; }
	}

	public Texture2D GetImageTexture(StaticString size, Empire viewingEmpire) {
		return Gui.GetTexture(this.Empire.Faction.Name, size);
	}

	/// <summary>The empire's name, or the viewing empire's own word for itself.</summary>
	public string GetLeaderName(Empire viewingEmpire, bool withTitle, bool colorized, bool capitalized, bool shortened, string youKey) {
		return viewingEmpire == this.Empire ? Gui.Localize(youKey) : this.Empire.LocalizedName;
	}

	/// <summary>The trend, as a fraction a turn on the empire's side, of its war with the other; 0 at peace.</summary>
	public float GetExhaustTrendWith(Empire otherEmpire) {
		WarInstance warInstance;
		if (!Services.GetService<IDiplomaticWarRepositoryService>().TryGetWarInstanceOpposingEmpires(this.Empire, otherEmpire, out warInstance)) {
			return 0f;
		}
		return warInstance.GetRole(this.Empire) == WarGroup.Role.Attacker ? warInstance.ExhaustTrend : -warInstance.ExhaustTrend;
	}
}
