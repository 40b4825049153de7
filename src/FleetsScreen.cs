using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Gui;

/// <summary>
/// The screen of the player's fleets (its garrisons), and the fleet that it selects. A fleet is
/// idle when it has nothing to do: no entity action in progress holds it (a sleep is one).
/// </summary>
public class FleetsScreen : GuiWindow {
	public Fleet SelectedFleet { get; private set; }

	public IList<Fleet> Garrisons {
		get { return Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>().Fleets; }
	}

	public static void GetIdleFleets(Empire empire, ref List<Fleet> idleFleets) {
		IList<EntityAction> entityActions = empire.GetAgency<DepartmentOfLabour>().EntityActions;
		HashSet<Fleet> busyFleets = new HashSet<Fleet>(entityActions.Select(entityAction => entityAction.Initiator).OfType<Fleet>().Concat(entityActions.OfType<EmpireLocalAction>().SelectMany(entityAction => entityAction.Fleets)));
		idleFleets.Clear();
		idleFleets.AddRange(empire.GetAgency<DepartmentOfDefense>().Fleets.Where(fleet => !busyFleets.Contains(fleet)));
	}

	public void SelectIdleFleet(Fleet fleet) {
		this.SelectedFleet = fleet;
	}
}
