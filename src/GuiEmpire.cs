using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// What the GUI shows of an empire: its colour, its image, the name of its leader, which its own
/// player reads as "you", and the war exhaust trend of its war with another empire; its faction
/// with the traits that it has, its alliance and its foreign affairs.
/// </summary>
public class GuiEmpire {
	public GuiEmpire(Empire empire) {
		this.Empire = empire;
	}

	public Empire Empire { get; private set; }

	public int Index {
		get { return this.Empire.Index; }
	}

	public Alliance Alliance {
		get { return Services.GetService<IAllianceRepositoryService>().FindAllianceOf(this.Empire); }
	}

	public DepartmentOfForeignAffairs DepartmentOfForeignAffairs {
		get { return this.Empire.GetAgency<DepartmentOfForeignAffairs>(); }
	}

	public GuiFaction GuiFaction {
		get { return new GuiFaction(this.Empire.Faction); }
	}

	public List<GuiFactionTrait> GetActiveTraits() {
		return this.Empire.Faction.Traits.Select(trait => new GuiFactionTrait(trait.Name)).ToList();
	}

	public Color Color {
		get { return this.Empire.Color; }
	}

	public Texture2D GetImageTexture(StaticString size, Empire viewingEmpire) {
		return Gui.GetTexture(this.Empire.Faction.Name, size);
	}

	/// <summary>The trend, as a fraction a turn on the empire's side, of its war with the other; 0 at peace.</summary>
	public float GetExhaustTrendWith(Empire otherEmpire) {
		WarInstance warInstance;
		if (!Services.GetService<IDiplomaticWarRepositoryService>().TryGetWarInstanceOpposingEmpires(this.Empire, otherEmpire, out warInstance)) {
			return 0f;
		}
		return warInstance.GetRole(this.Empire) == WarGroup.Role.Attacker ? warInstance.ExhaustTrend : -warInstance.ExhaustTrend;
	}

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
