using System.Collections.Generic;
using System.Linq;
using Amplitude;

/// <summary>
/// A curiosity on a planet of a star system: an empire sees it from its colonies and fleets in that
/// system, and searches it with a fleet there.
/// </summary>
public class Curiosity {
	public static readonly StaticString NoFleetInStarSystem = "NoFleetInStarSystem";

	public Curiosity(CuriosityDefinition curiosityDefinition, StarSystemNode starSystemNode) {
		this.CuriosityDefinition = curiosityDefinition;
		this.StarSystemNode = starSystemNode;
	}

	public CuriosityDefinition CuriosityDefinition { get; private set; }

	public StarSystemNode StarSystemNode { get; private set; }

	public bool CanBeSeen(Empire empire, Fleet fleet) {
		DepartmentOfTheInterior departmentOfTheInterior = empire.GetAgency<DepartmentOfTheInterior>();
		return this.CanBeSearched(empire, fleet, null) || (departmentOfTheInterior != null && departmentOfTheInterior.ColonizedStarSystems.Any(colony => colony.Node == this.StarSystemNode));
	}

	/// <summary>
	/// With a fleet, whether it is the empire's and in the star system; without, whether one of the
	/// empire's fleets is there. A failure is added to the flags, when given.
	/// </summary>
	public bool CanBeSearched(Empire empire, Fleet fleet, List<StaticString> failureFlags) {
		IEnumerable<Fleet> fleets = fleet != null ? new Fleet[] { fleet } : empire.GetAgency<DepartmentOfDefense>().Fleets;
		if (fleets.Any(candidate => candidate.Empire == empire && candidate.StarSystemNode == this.StarSystemNode)) {
			return true;
		}
		if (failureFlags != null) {
			failureFlags.Add(Curiosity.NoFleetInStarSystem);
		}
		return false;
	}
}
