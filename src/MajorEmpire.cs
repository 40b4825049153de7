using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

/// <summary>
/// An empire that a player plays, with its departments. It is eliminated once it holds no colony.
/// </summary>
public class MajorEmpire : Empire {
	public MajorEmpire(int index, StaticString name) : base(index, name) {
		this.AddAgency(new DepartmentOfDefense(this));
		this.AddAgency(new DepartmentOfTheInterior(this));
		this.AddAgency(new DepartmentOfForeignAffairs(this));
		this.AddAgency(new DepartmentOfLabour(this));
		this.AddAgency(new DepartmentOfCommerce(this));
		this.AddAgency(new DepartmentOfTheTreasury(this));
		this.AddAgency(new DepartmentOfTransportation(this));
		this.AddAgency(new DepartmentOfEducation(this));
		this.AddAgency(new DepartmentOfDomesticAffairs(this));
		this.AddAgency(new DepartmentOfInternalAffairs(this));
		this.AddAgency(new DepartmentOfScience(this));
	}

	public bool HasBeenEliminated {
		get { return this.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.Count == 0; }
	}

	/// <summary>
	/// Once the game has loaded, each population of the empire that the luxury boosts, and is not
	/// boosted yet, takes one unit of the empire's stock of the luxury for a boost.
	/// </summary>
	public void RefreshLuxuryState(StaticString luxury) {
		IGameService gameService = Services.GetService<IGameService>();
		IPopulationsManagementService populationsManagementService = Services.GetService<IPopulationsManagementService>();
		if (gameService.Game == null) {
			return;
		}
		foreach (Population population in this.GetAgency<DepartmentOfTheInterior>().PopulationsByAffinity.Values.ToArray()) {
			if (populationsManagementService.GetPopulationLuxury(population.Affinity) == luxury && !populationsManagementService.IsPopulationBoosted(this.Index, population.Affinity) && this.GetPropertyValue(luxury) >= 1f) {
				this.SetPropertyBaseValue(luxury, this.GetPropertyBaseValue(luxury) - 1f);
				populationsManagementService.BoostPopulation(this.Index, population.Affinity);
			}
		}
	}
}
