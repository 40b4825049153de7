using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A group's setup for its battle: its plan, its ships, and the three flotillas, at the ranges that
/// the plan gives them, among which the ships are distributed: a fleet a flotilla at first, then as
/// the player sorts them: in turn (balanced), each to the first flotilla at its best range (best
/// ranges), or to the emptiest of those (optimal).
/// </summary>
public class EncounterGroupSetup {
	private readonly IList<EncounterContender> contenders;

	public EncounterGroupSetup(IList<EncounterContender> contenders) : this(contenders, contenders.SelectMany(contender => contender.Fleet.Ships).Select(ship => new EncounterShipSetup(ship)).ToList()) {
	}

	/// <summary>The setup of the contenders' ships given, as a group read from a save holds them.</summary>
	public EncounterGroupSetup(IList<EncounterContender> contenders, List<EncounterShipSetup> ships) {
		this.contenders = contenders;
		this.Ships = ships;
		this.FlotillaSetups = Enumerable.Range(0, 3).Select(index => new EncounterFlotillaSetup { Index = index }).ToList();
		this.ReorganizeAllFlotillas(true);
	}

	public enum ShipsDistributionMethod {
		None,
		Balanced,
		BestRanges,
		Optimal,
	}

	public EncounterPlayDefinition PlayDefinition { get; internal set; }

	public List<EncounterShipSetup> Ships { get; private set; }

	public List<EncounterFlotillaSetup> FlotillaSetups { get; private set; }

	public ShipsDistributionMethod CurrentDistributionMethod { get; private set; }

	public int ValidFlotillasCount {
		get { return this.FlotillaSetups.Count(flotilla => flotilla.IsFlotillaValid); }
	}

	public IEnumerable<IEncounterShipRequestedData> GetShipsData() {
		return this.Ships;
	}

	/// <summary>Puts each fleet back in a flotilla of its own.</summary>
	public void ReorganizeAllFlotillas(bool instant) {
		this.SetShipDistributionMethod(ShipsDistributionMethod.None);
	}

	public void SetShipDistributionMethod(ShipsDistributionMethod method) {
		this.CurrentDistributionMethod = method;
		for (int index = 0; index < this.FlotillaSetups.Count; index++) {
			this.FlotillaSetups[index].Ships.Clear();
			this.FlotillaSetups[index].Range = this.PlayDefinition != null ? this.PlayDefinition.GetFlotillaRange(index) : (GuiShip.ShipEfficiencyRange)index;
		}
		for (int index = 0; index < this.Ships.Count; index++) {
			this.FlotillaSetups[this.GetFlotillaIndex(this.Ships[index], index, method)].Ships.Add(this.Ships[index]);
		}
	}

	private int GetFlotillaIndex(EncounterShipSetup ship, int index, ShipsDistributionMethod method) {
		if (method == ShipsDistributionMethod.None) {
			return this.contenders.IndexOf(this.contenders.First(contender => contender.Fleet == ship.Ship.Fleet)) % this.FlotillaSetups.Count;
		}
		if (method == ShipsDistributionMethod.Balanced) {
			return index % this.FlotillaSetups.Count;
		}
		GuiShip.ShipEfficiencyRange bestRange = Enum.GetValues(typeof(GuiShip.ShipEfficiencyRange)).Cast<GuiShip.ShipEfficiencyRange>().OrderByDescending(range => ship.GetPropertyValue(SimulationProperties.Ship.RangeEfficiency(range))).First();
		IEnumerable<int> flotillas = Enumerable.Range(0, this.FlotillaSetups.Count).Where(flotilla => this.FlotillaSetups[flotilla].Range == bestRange).DefaultIfEmpty(0);
		return method == ShipsDistributionMethod.Optimal ? flotillas.OrderBy(flotilla => this.FlotillaSetups[flotilla].Ships.Count).First() : flotillas.First();
	}
}
