/*
 * Keeps an empire's population bookkeeping: one empire-level PopulationEmpire per affinity in
 * populationsByAffinity, kept in step with the per-system and per-planet populations held by
 * colonized star systems. Additions and removals go through TransferPopulationOnStarSystem into
 * AddPopulationOnStarSystem or RemovePopulationFromStarSystem, which rescale the system growth
 * stock, refresh the empire, refresh aspirations and raise OnPopulationCountChanged. Collection
 * bonuses add or remove descriptors on the empire-level population as its count crosses
 * thresholds. Turn-end coroutines run growth, parasite, outpost progress and outpost loss over
 * ColonizedStarSystems. Rebellion helpers keep a clamped rebellion value and estimate turns until
 * its trigger is reached.
 */
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui.SimulationEffect;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Path;
using Amplitude.Unity.Presentation;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using Amplitude.Xml;
using Amplitude.Xml.Serialization;
using Amplitude.Xml.Serialization.Defaults;
using Amplitude.Xml.Serialization.Xsd;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DepartmentOfTheInterior : Agency, IPopulationOwner<Population>, IRebellionProvider, IRepositoryService<SpaceRoots>, System.Collections.Generic.IEnumerable<SpaceRoots>, System.Collections.IEnumerable, IGameStateUpdatable<GameServerState_Turn_Finished>, IGameStateUpdatable<GameServerState_Turn_Main>, IGameStateUpdatable<GameClientState_Turn_Main>, IGameStateUpdatable<GameClientState_Turn_Finished>
{
	public float RebellionValue
	{
		get
		{
			return this.rebellionValue;
		}
		set
		{
			// Values outside 0 to 100 are stored as the nearest bound, so 120 becomes 100 and -5
			// becomes 0.
			this.rebellionValue = Mathf.Clamp(value, 0f, 100f);
		}
	}

	public RebellionSuppressionAction[] RebellionSuppressionActions
	{
		get;
		private set;
	}

	/// <summary>
	/// Picks up to two desires for each empire-level population and sends them all in one
	/// OrderApplyPopulationDesires through the active player controller. Existing desire
	/// aspirations are cancelled first. Each star system holding that affinity votes for one desire
	/// it can pick. The most-voted desires are taken first, with random choice among ties.
	/// </summary>
	public void ComputePopulationsDesires()
	{
		OrderApplyPopulationDesires orderApplyPopulationDesires = new OrderApplyPopulationDesires(base.Empire.Index);

		foreach (PopulationEmpire populationEmpire in this.populationsByAffinity.Values)
		{
			populationEmpire.CancelActiveAspirationsByType(PopulationAspirationDefinition.AspirationType.Desire);
			IEnumerable<PopulationAspirationDefinition> populationDesiresForClass = populationEmpire.PopulationDefinition.GetPopulationDesiresForClass(populationEmpire.DefaultSimulationClass);

			if (populationDesiresForClass != null)
			{
				// Maps each desire to the star systems that picked it. AppearancesCount drives the
				// ranking below.
				Dictionary<PopulationAspirationDefinition, OutputDesireData> desiresAsked = new Dictionary<PopulationAspirationDefinition, OutputDesireData>();

				for (int i = 0; i < this.starSystems.Count; i++)
				{
					Population populationByAffinity = this.starSystems[i].GetPopulationByAffinity(populationEmpire.Affinity);
					if (populationByAffinity == null)
					{
						continue;
					}
					PopulationAspirationDefinition populationAspirationDefinition = populationByAffinity.PickAvailableAspirationFromEnumerable(populationDesiresForClass);

					if (populationAspirationDefinition != null)
					{
						if (!desiresAsked.ContainsKey(populationAspirationDefinition))
						{
							desiresAsked.Add(populationAspirationDefinition, new OutputDesireData());
						}
						desiresAsked[populationAspirationDefinition].AddProvider(populationByAffinity as PopulationStarSystem);
					}
				}

				// When the first round of candidates is used up before two picks, the top-voted
				// desires were removed, so the next pass finds the next-highest count. With votes
				// A:3, B:2 and C:2, A is taken first. Then B and C tie at 2, and one of them is
				// drawn at random.
				int desiresLeft = 2;
				List<PopulationAspirationDefinition> candidates = new List<PopulationAspirationDefinition>();

				while (desiresLeft > 0)
				{
					if (candidates.Count == 0)
					{
						// The candidates are the desires asked for by the most star systems.
						int maxAppearances = 0;
						foreach (OutputDesireData desireData in desiresAsked.Values)
						{
							if (desireData.AppearancesCount > maxAppearances)
							{
								maxAppearances = desireData.AppearancesCount;
							}
						}
						foreach (KeyValuePair<PopulationAspirationDefinition, OutputDesireData> pair in desiresAsked)
						{
							if (pair.Value.AppearancesCount == maxAppearances)
							{
								candidates.Add(pair.Key);
							}
						}
					}
					// No candidates remain only when desiresAsked is empty, because every
					// remaining entry has been asked at least once. A population may then receive
					// fewer than two desires.
					if (candidates.Count == 0)
					{
						break;
					}
					while (desiresLeft > 0 && candidates.Count > 0)
					{
						int index = UnityEngine.Random.Range(0, candidates.Count);
						PopulationAspirationDefinition desire = candidates[index];
						orderApplyPopulationDesires.AddDesireToApply(populationEmpire.Affinity, desire.Name);
						desiresLeft--;
						candidates.RemoveAt(index);
						// Removing the chosen desire keeps it out of the next maximum search, so
						// the same desire is never applied twice.
						desiresAsked.Remove(desire);
					}
				}

				// Releases the provider lists of the desires that were not chosen before the
				// dictionary is dropped.
				foreach (OutputDesireData desireData in desiresAsked.Values)
				{
					desireData.ClearProviders();
				}
				desiresAsked.Clear();
			}
		}

		IPlayerControllerRepositoryService service = Services.GetService<IPlayerControllerRepositoryService>();
		service.ActivePlayerController.PostOrder(orderApplyPopulationDesires);
	}

	/// <summary>
	/// Refreshes per-system aspirations before the empire-level ones. Every add, remove, clear or
	/// bind path below calls this after changing counts.
	/// </summary>
	public void RefreshPopulationsAspirations()
	{
		for (int i = 0; i < this.starSystems.Count; i++)
		{
			this.starSystems[i].RefreshPopulationsAspirations();
		}

		foreach (PopulationEmpire populationEmpire in this.populationsByAffinity.Values)
		{
			populationEmpire.RefreshActiveAspirations();
		}
	}

	/// <summary>
	/// The new affinity's empire-level population is created before the systems switch, so it
	/// exists when they move their populations over. The old empire-level population is destroyed
	/// only afterwards. Both affinities' collection bonuses are then recomputed with no count
	/// modifier.
	/// </summary>
	public void SwitchFaction(StaticString oldMajorPopulationAffinity, StaticString newMajorPopulationAffinity)
	{
		this.CreatePopulation(newMajorPopulationAffinity);

		for (int i = 0; i < this.ColonizedStarSystems.Count; i++)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			colonizedStarSystem.SwitchFaction(oldMajorPopulationAffinity, newMajorPopulationAffinity);
		}
		Population populationByAffinity = this.GetPopulationByAffinity(oldMajorPopulationAffinity);

		if (populationByAffinity != null)
		{
			this.DestroyPopulation(populationByAffinity);
		}
		this.UpdatePopulationCollectionBonuses(oldMajorPopulationAffinity, 0, false);
		this.UpdatePopulationCollectionBonuses(newMajorPopulationAffinity, 0, false);
	}

	/// <summary>
	/// Returns false for a null system or null transiting population. Otherwise it forwards
	/// affinity and count to the signed-count overload and passes the planet and flags through.
	/// </summary>
	public bool TransferPopulationOnStarSystem(ColonizedStarSystem starSystem, TransitingPopulation populationToTransfer, ColonizedPlanet planet = null, bool dispatchTransferOnOtherPlanet = false, bool silent = false)
	{
		if (starSystem == null)
		{
			return false;
		}
		if (populationToTransfer == null)
		{
			return false;
		}
		return this.TransferPopulationOnStarSystem(starSystem, populationToTransfer.Affinity, populationToTransfer.Count, dispatchTransferOnOtherPlanet, planet, silent);
	}

	/// <summary>
	/// The sign of the count chooses the direction. Zero or positive counts add, which first
	/// ensures the empire-level population exists. Negative counts remove their absolute value, so
	/// -3 removes 3.
	/// </summary>
	public bool TransferPopulationOnStarSystem(ColonizedStarSystem starSystem, StaticString affinity, int populationToTransferCount, bool dispatchTransferOnManyPlanets, ColonizedPlanet planet = null, bool silent = false)
	{
		bool result;

		if (populationToTransferCount >= 0)
		{
			this.CreatePopulation(affinity);
			result = this.AddPopulationOnStarSystem(starSystem, affinity, populationToTransferCount, planet, dispatchTransferOnManyPlanets, silent);
		}
		else
		{
			if (populationToTransferCount < 0)
			{
				result = this.RemovePopulationFromStarSystem(starSystem, affinity, -populationToTransferCount, planet, dispatchTransferOnManyPlanets, false, silent);
			}
			else
			{
				result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// Like the overload above, but additions always spill surplus onto other planets and are never
	/// silent. Removals never spread to other planets and can optionally ignore unmovable
	/// population.
	/// </summary>
	public bool TransferPopulationOnStarSystem(ColonizedStarSystem starSystem, StaticString affinity, int populationToTransferCount, ColonizedPlanet planet = null, bool ignoreUnmovable = false)
	{
		bool result;

		if (populationToTransferCount >= 0)
		{
			this.CreatePopulation(affinity);
			result = this.AddPopulationOnStarSystem(starSystem, affinity, populationToTransferCount, planet, true, false);
		}
		else
		{
			if (populationToTransferCount < 0)
			{
				result = this.RemovePopulationFromStarSystem(starSystem, affinity, -populationToTransferCount, planet, false, ignoreUnmovable, false);
			}
			else
			{
				result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the existing empire-level population when the affinity is already registered, so
	/// repeated calls are harmless. Otherwise it builds one from the PopulationDefinition database
	/// and registers it. It returns null, after logging a warning, when no definition exists.
	/// </summary>
	public PopulationEmpire CreatePopulation(StaticString affinity)
	{
		PopulationEmpire populationEmpire = null;

		if (!this.populationsByAffinity.ContainsKey(affinity))
		{
			IDatabase<PopulationDefinition> database = Databases.GetDatabase<PopulationDefinition>(false);
			PopulationDefinition populationDefinition = null;
			if (database.TryGetValue(affinity, out populationDefinition))
			{
				populationEmpire = new PopulationEmpire(this.empire, populationDefinition);
				this.populationsByAffinity.Add(affinity, populationEmpire);
				// Marked major only when it matches the faction's major population affinity. A
				// faction with no major affinity marks none.
				populationEmpire.SetAsMajorPopulation(this.empire.Faction.MajorPopulationAffinity != null && (StaticString)this.empire.Faction.MajorPopulationAffinity.Affinity == populationEmpire.Affinity, this.empire.Faction);
				populationEmpire.RefreshAssimilation(this.empire);
				populationEmpire.CheckForCustomAffinity();

				// Boostable populations make a MajorEmpire recompute its luxury state for this
				// affinity. Other empire types skip this.
				if (populationEmpire.CanBeBoosted)
				{
					MajorEmpire majorEmpire = this.empire as MajorEmpire;
					IPopulationsManagementService service = Services.GetService<IPopulationsManagementService>();
					if (service != null && majorEmpire != null)
					{
						majorEmpire.RefreshLuxuryState(service.GetPopulationLuxury(affinity));
					}
				}
				// The new-population event is raised only for affinities that are not among the
				// faction's starting populations.
				if (!this.empire.Faction.IsOneOfStartingPopulation(affinity))
				{
					IEventService eventBus = Services.GetService<IEventService>();
					Game.AssertNotNull(eventBus);
					eventBus.Notify(new EventNewPopulationInEmpire(this.empire, affinity));
				}
			}
			else
			{
				Diagnostics.LogWarning("The population based on the affinity '{0}' can not be created. The PopulationDefinitions.xml does not define a population linked to this affinity", new object[]
				{
					affinity
				});
			}
		}
		else
		{
			populationEmpire = (this.populationsByAffinity[affinity] as PopulationEmpire);
		}

		return populationEmpire;
	}

	/// <summary>
	/// Lazy iterator. The empire-level result is yielded first without a null check. Each star
	/// system's population of that affinity follows, and then its planets' populations. Planets are
	/// visited only in systems that hold the affinity at system level.
	/// </summary>
	public IEnumerable<Population> FindPopulationsByAffinity(StaticString affinity)
	{
		Population empirePopulation = this.GetPopulationByAffinity(affinity);

		yield return empirePopulation;

		int starSystemIndex = 0;

		while (starSystemIndex < this.starSystems.Count)
		{
			ColonizedStarSystem starSystem = this.starSystems[starSystemIndex];
			Population starSystemPopulation = starSystem.GetPopulationByAffinity(affinity);

			if (starSystemPopulation != null)
			{
				yield return starSystemPopulation;

				int planetIndex = 0;
				while (planetIndex < starSystem.PlanetsColonized.Count)
				{
					ColonizedPlanet planet = starSystem.PlanetsColonized[planetIndex];
					Population planetPopulation = planet.GetPopulationByAffinity(affinity);

					if (planetPopulation != null)
					{
						yield return planetPopulation;
					}

					planetIndex++;
				}
			}

			starSystemIndex++;
		}

		yield break;
	}

	/// <summary>
	/// Removes the affinity's registry entry when present. Dispose is called even when the entry
	/// was missing.
	/// </summary>
	public void DestroyPopulation(Population populationEmpire)
	{
		if (this.populationsByAffinity.ContainsKey(populationEmpire.Affinity))
		{
			this.populationsByAffinity.Remove(populationEmpire.Affinity);
		}
		populationEmpire.Dispose();
	}

	/// <summary>
	/// Recomputes bonuses for every registered affinity with a zero count modifier.
	/// </summary>
	public void UpdatePopulationCollectionBonuses(bool silent = false)
	{
		foreach (KeyValuePair<StaticString, Population> pair in this.populationsByAffinity)
		{
			this.UpdatePopulationCollectionBonuses(pair.Key, 0, silent);
		}
	}

	/// <summary>
	/// Compares Count plus populationCountModifier with each collection bonus threshold. Each
	/// descriptor of a reached threshold is added if missing. Each descriptor of an unreached
	/// threshold is removed. With Count 6, modifier 1 and thresholds 5 and 10, the effective count
	/// is 7. The threshold-5 descriptors are kept or added, and the threshold-10 ones are removed.
	/// The empire is refreshed after each change.
	/// </summary>
	public void UpdatePopulationCollectionBonuses(StaticString affinity, int populationCountModifier, bool silent = false)
	{
		Population populationByAffinity = this.GetPopulationByAffinity(affinity);
		if (populationByAffinity == null || populationByAffinity.PopulationDefinition == null)
		{
			return;
		}
		PopulationEmpire populationEmpire = populationByAffinity as PopulationEmpire;

		int populationCount = populationByAffinity.Count + populationCountModifier;
		for (int i = 0; i < populationByAffinity.PopulationDefinition.CollectionBonuses.Length; i++)
		{
			PopulationCollectionBonusTrait.Item item = populationByAffinity.PopulationDefinition.CollectionBonuses[i];
			for (int j = 0; j < item.Descriptors.Length; j++)
			{
				if (populationCount >= item.Threshold)
				{
					if (!Enumerable.Contains(populationEmpire.GetSimulationDescriptors(), item.Descriptors[j]))
					{
						populationEmpire.AddDescriptor(item.Descriptors[j], false);
						this.empire.Refresh(false);
						// The threshold event goes only to the empire of the active player
						// controller, and only when not silent.
						if (!silent)
						{
							IPlayerControllerRepositoryService service = Services.GetService<IPlayerControllerRepositoryService>();
							Game.AssertNotNull(service);

							if (base.Empire.Index == service.ActivePlayerController.Empire.Index)
							{
								// Thresholds already announced are remembered per affinity. A
								// threshold lost and regained later does not raise the event
								// again.
								if (!this.populationCollectionBonusThresholdsNotified.ContainsKey(affinity))
								{
									this.populationCollectionBonusThresholdsNotified.Add(affinity, new List<int>());
								}
								List<int> list;

								if (this.populationCollectionBonusThresholdsNotified.TryGetValue(affinity, out list) && !list.Contains(item.Threshold))
								{
									list.Add(item.Threshold);
									this.populationCollectionBonusThresholdsNotified[affinity] = list;
									IEventService eventBus = Services.GetService<IEventService>();
									Game.AssertNotNull(eventBus);
									eventBus.Notify(new EventPopulationCollectionThresholdReached(this.empire, affinity));
								}
							}
						}
					}
					continue;
				}
				populationEmpire.RemoveDescriptor(item.Descriptors[j]);
				this.empire.Refresh(false);
			}
		}
	}

	/// <summary>
	/// The effect object and its GUID are stored in two parallel lists. The GUID list is the
	/// serializable form, so both must be changed together.
	/// </summary>
	public void NotifyQuestPopulationEffectStarted(QuestEffect effect)
	{
		this.questEffectsAffectingPopulation.Add(effect);
		this.serializableQuestEffectsAffectingPopulation.Add(effect.GUID);
	}

	public void NotifyQuestPopulationEffectStopped(QuestEffect effect)
	{
		this.questEffectsAffectingPopulation.Remove(effect);
		this.serializableQuestEffectsAffectingPopulation.Remove(effect.GUID);
	}

	/// <summary>
	/// Appends the description of every quest-effect descriptor that has a modifier path reaching
	/// this population from the empire object. Each one is labelled with the effect's remaining
	/// turns.
	/// </summary>
	public void FillQuestPopulationEffects(Population population, ref List<EffectDescription> effectDescriptions)
	{
		int i = 0;
		
		while (i < this.questEffectsAffectingPopulation.Count)
		{
			QuestEffect questEffect = this.questEffectsAffectingPopulation[i];
			QuestEffectAddDescriptorsDefinition questEffectAddDescriptorsDefinition = questEffect.EffectDefinition as QuestEffectAddDescriptorsDefinition;
			Game.AssertNotNull(questEffectAddDescriptorsDefinition);
			Game.AssertNotNull(questEffectAddDescriptorsDefinition.Descriptors);

			int j = 0;
			
			while (j < questEffectAddDescriptorsDefinition.Descriptors.Length)
			{
				SimulationDescriptor simulationDescriptor = questEffectAddDescriptorsDefinition.Descriptors[j];
				
				if (simulationDescriptor.SimulationModifierDescriptors != null)
				{
					bool reachesPopulation = false;
					
					int k = 0;
					
					while (k < simulationDescriptor.SimulationModifierDescriptors.Length)
					{
						SimulationPath path = simulationDescriptor.SimulationModifierDescriptors[k].Path;
						
						// One matching modifier path is enough to include the whole descriptor.
						if (path.IsDestinationValid(this.empire.SimulationObject, population.SimulationObject))
						{
							reachesPopulation = true;
						}
						k++;
					}
					if (reachesPopulation)
					{
						this.simulationEffectParser.ParseSimulationDescriptor(simulationDescriptor, ref effectDescriptions, PopulationPlanet.SimulationClass, null, false, null, true, false, questEffect.RemainingTurns, 1f);
					}
				}
				j++;
			}
			i++;
		}
		// Rewrites every entry in the list, including any the caller passed in. Where moves into
		// On, and From and Where are cleared.
		int l = 0;
		while (l < effectDescriptions.Count)
		{
			effectDescriptions[l].From = null;
			effectDescriptions[l].On = effectDescriptions[l].Where;
			effectDescriptions[l].Where = null;
			l++;
		}
	}

	/// <summary>
	/// Moves populations between two agencies. The destination's own system populations are cleared
	/// with dispose true. Each source population is unbound, rebound to the destination system and
	/// given an empire-level entry there. The source is then cleared with dispose false. Both
	/// empires and both agencies' aspirations are refreshed last.
	/// </summary>
	private static void MoveStarSystemPopulations(ColonizedStarSystem sourceSystem, ColonizedStarSystem destinationSystem)
	{
		DepartmentOfTheInterior sourceAgency = sourceSystem.Empire.GetAgency<DepartmentOfTheInterior>();
		Game.AssertNotNull(sourceAgency);
		DepartmentOfTheInterior destinationAgency = destinationSystem.Empire.GetAgency<DepartmentOfTheInterior>();
		Game.AssertNotNull(destinationAgency);
		// The destination is cleared first because Dictionary.Add below throws if the affinity key
		// is already present.
		destinationAgency.ClearStarSystemPopulations(destinationSystem, true);
		foreach (Population population in sourceSystem.PopulationsByAffinity.Values)
		{
			population.Unbind();
			population.Bind(destinationSystem, true);
			destinationSystem.PopulationsByAffinity.Add(population.Affinity, population);
			destinationAgency.CreatePopulation(population.Affinity);
		}
		sourceAgency.ClearStarSystemPopulations(sourceSystem, false);
		sourceSystem.Empire.Refresh(false);
		destinationSystem.Empire.Refresh(false);
		sourceAgency.RefreshPopulationsAspirations();
		destinationAgency.RefreshPopulationsAspirations();
	}

	/// <summary>
	/// The star system reports how many units it could not place. Any difference from the request
	/// counts as success and triggers the growth-stock, refresh and event steps. Nothing placed
	/// returns false with no side effects.
	/// </summary>
	private bool AddPopulationOnStarSystem(ColonizedStarSystem starSystem, StaticString affinity, int populationToAddCount, ColonizedPlanet planet = null, bool addPopulationSurplusOnOtherPlanets = true, bool silent = false)
	{
		int oldPopulationCount = starSystem.PopulationCount;
		int notAddedCount = starSystem.AddPopulation(affinity, populationToAddCount, planet, addPopulationSurplusOnOtherPlanets, silent);
		
		if (notAddedCount != populationToAddCount)
		{
			int addedCount = populationToAddCount - notAddedCount;
			
			this.CreatePopulation(affinity);
			if (!(starSystem is ExploitedStarSystem))
			{
				// The growth stock is raised by how much the growth limit rises with the added
				// units, so progress toward the next unit is not lost. If the limit at 4 units is
				// 100 and at 5 is 130, adding one unit adds 30 to the stock.
				float growthLimitGain = ComputeGrowthLimit(starSystem, oldPopulationCount + addedCount, null) - ComputeGrowthLimit(starSystem, oldPopulationCount, null);
				starSystem.SetPropertyBaseValue(SimulationProperties.StarSystem.SystemGrowthStock, starSystem.GetPropertyValue(SimulationProperties.StarSystem.SystemGrowthStock) + growthLimitGain);
			}
			starSystem.RefreshPoliticalOpposition(false);
			base.Empire.Refresh(false);
			this.RefreshPopulationsAspirations();

			if (this.OnPopulationCountChanged != null)
			{
				this.OnPopulationCountChanged(affinity);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps the growth stock at the same relative position between the growth limits across a
	/// removal. It returns true only when at least one unit was removed.
	/// </summary>
	private bool RemovePopulationFromStarSystem(ColonizedStarSystem starSystem, StaticString affinity, int populationToRemoveCount, ColonizedPlanet planet = null, bool removePopulationSurplusFromOtherPlanets = false, bool ignoreInvincible = false, bool silent = false)
	{
		float stockRatio;
		float lowerLimit;
		float upperLimit;
		starSystem.GetGrowthLimits(out lowerLimit, out upperLimit);

		float growthStock = starSystem.GetPropertyValue(SimulationProperties.StarSystem.SystemGrowthStock);
		
		// The ratio is taken before removal because the limits change with the population. With
		// limits 100 to 200 and stock 150, the ratio is 0.5. If the new limits are 60 to 120, the
		// stock becomes 90.
		stockRatio = (growthStock - lowerLimit) / (upperLimit - lowerLimit);
		if (planet == null)
		{
			// Without an explicit planet, the system chooses one. This same planet is the one
			// stripped of the guardian anomaly descriptor below.
			planet = starSystem.GetBestPlanetToRemovePopulation(affinity);
		}

		int notRemovedCount = starSystem.RemovePopulation(affinity, populationToRemoveCount, planet, removePopulationSurplusFromOtherPlanets, ignoreInvincible, silent);
		
		// The system returns how many it could not remove, so a difference means something was
		// removed. Here notRemovedCount - populationToRemoveCount is minus the number removed, and
		// that value is passed to the global guardian count.
		if (notRemovedCount != populationToRemoveCount)
		{
			if (!(starSystem is ExploitedStarSystem))
			{
				float newLowerLimit;
				float newUpperLimit;
				starSystem.GetGrowthLimits(out newLowerLimit, out newUpperLimit);
				float newGrowthStock = newLowerLimit + (newUpperLimit - newLowerLimit) * stockRatio;
				starSystem.SetPropertyBaseValue(SimulationProperties.StarSystem.SystemGrowthStock, newGrowthStock);
			}
			base.Empire.Refresh(false);
			if (affinity == GuardiansManager.GuardianAffinityName || affinity == GuardiansManager.SuperGuardianAffinityName)
			{
				// Only the regular guardian affinity removes the anomaly descriptor, from both the
				// colonized planet and its underlying planet. Super guardians only update the
				// global count.
				if (affinity == GuardiansManager.GuardianAffinityName)
				{
					planet.RemoveDescriptorByName(GuardiansManager.GuardianAnomalyDescriptorName);
					planet.Planet.RemoveDescriptorByName(GuardiansManager.GuardianAnomalyDescriptorName);
				}
				IGuardiansService service = Services.GetService<IGuardiansService>();
				service.UpdateGlobalGuardianCount(notRemovedCount - populationToRemoveCount);
			}
			starSystem.RefreshPoliticalOpposition(false);
			this.RefreshPopulationsAspirations();

			if (this.OnPopulationCountChanged != null)
			{
				this.OnPopulationCountChanged(affinity);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Within one system, the full count is added to the target and removed from the source. Target
	/// populations chosen by GetSwappablePopulationList then move back to the source to make room
	/// for the overflow. Across systems, it is a system-level removal from the source followed by
	/// an addition to the target.
	/// </summary>
	private void TransferPopulationFromPlanetToPlanet(ColonizedPlanet source, ColonizedPlanet target, TransitingPopulation populationToTransfer, StaticString populationToRemoveFirst)
	{
		if (populationToTransfer.Count == 0)
		{
			return;
		}
		if (source.ColonizedStarSystem == target.ColonizedStarSystem)
		{
			// The return value is the part of the transfer the target could not take.
			int overflow = target.AddPopulation(populationToTransfer.Affinity, populationToTransfer.Count);
			source.RemovePopulation(populationToTransfer.Affinity, populationToTransfer.Count, false);
			if (overflow > 0)
			{
				List<TransitingPopulation> swappablePopulationList = target.GetSwappablePopulationList(populationToTransfer.Affinity, overflow, populationToRemoveFirst);
				int swappedCount = 0;
				for (int i = 0; i < swappablePopulationList.Count; i++)
				{
					target.RemovePopulation(swappablePopulationList[i].Affinity, swappablePopulationList[i].Count, false);
					source.AddPopulation(swappablePopulationList[i].Affinity, swappablePopulationList[i].Count);
					swappedCount += swappablePopulationList[i].Count;
				}
				// When fewer units could be swapped than overflowed, the shortfall of the moving
				// affinity is returned to the source.
				if (swappedCount < overflow)
				{
					source.AddPopulation(populationToTransfer.Affinity, overflow - swappedCount);
				}
				target.AddPopulation(populationToTransfer.Affinity, overflow);
			}
			base.Empire.Refresh(false);
			this.RefreshPopulationsAspirations();
		}
		else
		{
			// Removal runs first with a negative count. Then the same count is added on the target
			// system through the overload that spills surplus onto other planets.
			this.TransferPopulationOnStarSystem(source.ColonizedStarSystem, populationToTransfer.Affinity, -populationToTransfer.Count, source, false);
			this.TransferPopulationOnStarSystem(target.ColonizedStarSystem, populationToTransfer.Affinity, populationToTransfer.Count, target, false);
		}
	}

	private void ClearStarSystemPopulations(ColonizedStarSystem colonizedStarSystem, bool dispose)
	{
		colonizedStarSystem.ClearPopulations(dispose);
		base.Empire.Refresh(false);
		this.RefreshPopulationsAspirations();
	}

	/// <summary>
	/// Uses the empire's simulation object, not a star system's, as the basis for the formula.
	/// </summary>
	private float GetGrowthLimit(float population, string customFormula = null)
	{
		return ComputeGrowthLimit(base.Empire.SimulationObject, population, customFormula);
	}

	/// <summary>
	/// Makes sure every affinity present in the system has an empire-level population, then
	/// refreshes aspirations.
	/// </summary>
	private void BindStarSystemPopulation(ColonizedStarSystem colonizedStarSystem)
	{
		foreach (Population population in colonizedStarSystem.PopulationsByAffinity.Values)
		{
			this.CreatePopulation(population.Affinity);
		}
		this.RefreshPopulationsAspirations();
	}

	/// <summary>
	/// Each turn-end coroutine does all its work before its single yield break, so it finishes in
	/// one step.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_UpdateMaximumSystemGrowthStock(string context, string name)
	{
		for (int i = 0; i < this.ColonizedStarSystems.Count; i++)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			Game.Assert(colonizedStarSystem.State != StarSystemState.Lost, "[Growth] Trying to compute growth on {0}'s system on {1}, but it is in lost state.", new object[]
			{
				colonizedStarSystem.Empire,
				colonizedStarSystem.LocalizedName
			});
			colonizedStarSystem.Refresh(false);
			colonizedStarSystem.UpdateMaximumPopulationGrowthStock();
		}
		yield break;
	}

	/// <summary>
	/// Walks backward, which keeps the indices of unvisited systems valid if the removal below
	/// shrinks ColonizedStarSystems.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_CancelEmptyOutposts(string context, string name)
	{
		for (int i = this.ColonizedStarSystems.Count - 1; i >= 0; i--)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			// An outpost survives while stock plus net gain stays above zero. Outposts with
			// growing populations are judged on growth, and the others on production. A stock of 2
			// with net -3 gives -1, so the outpost is lost.
			if (colonizedStarSystem.State == StarSystemState.Outpost)
			{
				if (colonizedStarSystem.PopulationTypesWhichShouldGrowCount > 0)
				{
					float growthStock = colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.SystemGrowthStock);
					float netGrowth = colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.NetSystemGrowth);
					if (growthStock + netGrowth > 0f)
					{
						continue;
					}
				}
				else
				{
					float productionStock = colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.SystemProductionStock);
					float netProduction = colonizedStarSystem.GetPropertyValue(SimulationProperties.StarSystem.NetSystemProduction);
					if (productionStock + netProduction > 0f)
					{
						continue;
					}
				}
				// The loss event is sent before the system and its planets are removed.
				Game.Assert(this.eventService != null && this.eventService.IsAlive);
				this.eventService.Target.Notify(new EventOutpostLost(this.empire, this.empire, colonizedStarSystem));
				this.RemoveColonizedStarSystemAndPlanets(colonizedStarSystem);
			}
		}
		yield break;
	}

	private IEnumerator GameClientState_Turn_End_ComputeParasite(string context, string name)
	{
		for (int i = 0; i < this.ColonizedStarSystems.Count; i++)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			Game.Assert(colonizedStarSystem.State != StarSystemState.Lost, "[Growth] Trying to compute parasiting on {0}'s system on {1}, but it is in lost state.", new object[]
			{
				colonizedStarSystem.Empire,
				colonizedStarSystem.LocalizedName
			});
			colonizedStarSystem.ComputeParasite();
		}
		yield break;
	}

	private IEnumerator GameClientState_Turn_End_ComputeGrowth(string context, string name)
	{
		for (int i = 0; i < this.ColonizedStarSystems.Count; i++)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			Game.Assert(colonizedStarSystem.State != StarSystemState.Lost, "[Growth] Trying to compute growth on {0}'s system on {1}, but it is in lost state.", new object[]
			{
				colonizedStarSystem.Empire,
				colonizedStarSystem.LocalizedName
			});
			colonizedStarSystem.ComputeGrowth();
		}
		base.Empire.Refresh(false);
		yield break;
	}

	/// <summary>
	/// Handles only the outposts the growth path skips, meaning those with no population type that
	/// should grow.
	/// </summary>
	private IEnumerator GameClientState_Turn_End_ComputeIndustryBasedOutpostsProgress(string context, string name)
	{
		for (int i = 0; i < this.ColonizedStarSystems.Count; i++)
		{
			ColonizedStarSystem colonizedStarSystem = this.ColonizedStarSystems[i];
			if (colonizedStarSystem.State != StarSystemState.Outpost)
			{
				continue;
			}
			if (colonizedStarSystem.PopulationTypesWhichShouldGrowCount > 0)
			{
				continue;
			}
			colonizedStarSystem.ComputeIndustryBasedOutpostProgress();
		}
		yield break;
	}

	/// <summary>
	/// Returns 0 when progress per turn is zero or points away from the trigger. Otherwise it
	/// returns the remaining distance divided by the progress, rounded up. With trigger 100, value
	/// 40 and progress 7, 60 / 7 is about 8.57, so it returns 9. Mathf.Sign treats 0 as positive,
	/// so a value already at the trigger gives 0 either way.
	/// </summary>
	public static int GetTurnBeforeRebellionTriggerIsReached(IRebellionProvider rebellionProvider)
	{
		float rebellionProgressPerTurn = rebellionProvider.GetRebellionProgressPerTurn();
		if (rebellionProgressPerTurn == 0f)
		{
			return 0;
		}
		float rebellionTriggerValue = rebellionProvider.GetRebellionTriggerValue();
		float turns = (rebellionTriggerValue - rebellionProvider.RebellionValue) / rebellionProgressPerTurn;
		if (Mathf.Sign(rebellionProgressPerTurn) == Mathf.Sign(rebellionTriggerValue - rebellionProvider.RebellionValue))
		{
			return Mathf.CeilToInt(turns);
		}
		return 0;
	}
}
