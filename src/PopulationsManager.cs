using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// Manages the populations' luxuries and boosts: a population definition names the luxury that
/// boosts it, and the empires' luxuries boost their populations as each turn begins; a boost applies
/// its descriptor for a number of turns, counted down at each turn's end, and is removed when none
/// remains. Its save holds the boosts, whose descriptors come back with their populations.
/// </summary>
public class PopulationsManager : ServiceGameAncillary<IPopulationsManagementService>, IPopulationsManagementService, IGameStateUpdatable<GameServerState_Turn_Main>, IGameStateUpdatable<GameServerState_Turn_Finished> {
	public const int BoostTurns = 3;

	private List<PopulationBoost> populationBoosts = new List<PopulationBoost>();

	public IEnumerable<PopulationBoost> PopulationBoosts {
		get { return this.populationBoosts; }
	}

	public StaticString GetPopulationLuxury(StaticString affinity) {
		PopulationDefinition populationDefinition;
		return Databases.GetDatabase<PopulationDefinition>().TryGetValue(affinity, out populationDefinition) ? populationDefinition.Luxury : null;
	}

	public bool IsPopulationBoosted(int empireIndex, StaticString affinity) {
		return this.populationBoosts.Any(boost => boost.EmpireIndex == empireIndex && boost.PopulationName == affinity);
	}

	public void BoostPopulation(int empireIndex, StaticString affinity) {
		this.populationBoosts.Add(new PopulationBoost(empireIndex, affinity, PopulationsManager.BoostTurns));
	}

	/// <summary>As a turn begins, the empires' luxuries boost the populations that they can.</summary>
	public void UpdateGameState(GameServerState_Turn_Main gameState) {
		foreach (MajorEmpire empire in this.Game.EnumerableMajorEmpires) {
			foreach (Population population in empire.GetAgency<DepartmentOfTheInterior>().PopulationsByAffinity.Values.ToArray()) {
				if (population.CanBeBoosted) {
					empire.RefreshLuxuryState(population.PopulationDefinition.Luxury);
				}
			}
		}
	}

	public void UpdateGameState(GameServerState_Turn_Finished gameState) {
		foreach (PopulationBoost populationBoost in this.populationBoosts.ToArray()) {
			populationBoost.RemainingTurns--;
			if (populationBoost.RemainingTurns <= 0) {
				populationBoost.RemoveEffects();
				this.populationBoosts.Remove(populationBoost);
			}
		}
	}

	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeElements(serializer, versionProvider);
		this.populationBoosts = serializer.SerializeElement("PopulationBoosts", this.populationBoosts);
	}

	protected override void Releasing() {
		this.populationBoosts.Clear();
		base.Releasing();
	}
}
