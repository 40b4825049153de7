using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The colony information side panel's part that the colony panels share: a list of star systems
/// as the panels' tooltips show it.
/// </summary>
public static class ColonyInfoSidePanel {
	public static string FormatSystemList(IEnumerable<ColonizedStarSystem> colonizedStarSystems) {
		return string.Join("\n", colonizedStarSystems.Select(colonizedStarSystem => "- " + colonizedStarSystem.LocalizedName));
	}
}
