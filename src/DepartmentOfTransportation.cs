using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The department that moves an empire's probes: as a turn ends, each flies a step in its
/// direction and loses a turn of its lifetime; at the end of its lifetime it is gone. It applies
/// the movements of the fleets in space: each docks at the star system that it heads for.
/// </summary>
public class DepartmentOfTransportation : Agency, IGameStateUpdatable<GameClientState_Turn_Finished> {
	private readonly List<Probe> movingProbes = new List<Probe>();

	public DepartmentOfTransportation(Empire empire) : base(empire) {
	}

	public int GetNumberOfMovableFleets() {
		return this.Empire.GetAgency<DepartmentOfDefense>().Fleets.Count(fleet => !fleet.Position.IsInOrbit);
	}

	public bool Execute(OrderMoveIdleFleets order) {
		foreach (Fleet fleet in this.Empire.GetAgency<DepartmentOfDefense>().Fleets.Where(fleet => !fleet.Position.IsInOrbit).ToArray()) {
			fleet.DockAt(fleet.StarSystemNode);
		}
		return true;
	}

	public void MoveProbe(Probe probe) {
		this.movingProbes.Add(probe);
	}

	public void UpdateGameState(GameClientState_Turn_Finished gameState) {
		foreach (Probe probe in this.movingProbes.ToArray()) {
			probe.ForcePreviousGalaxyPosition(probe.GalaxyPosition);
			probe.GalaxyPosition = probe.GalaxyPosition + probe.Direction;
			probe.SetVisionAndFogOfWarDirty();
			probe.RemainingLifetime--;
			if (probe.RemainingLifetime <= 0) {
				this.movingProbes.Remove(probe);
				this.Empire.GetAgency<DepartmentOfDefense>().RemoveProbe(probe);
			}
		}
	}
}
