using Amplitude;
using Amplitude.Collections;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// The empire's colonized star systems and its populations by affinity, the growth limits, the
/// space roots that it holds, its rebellion, the orders that it executes and its part in the
/// turn's states. It saves the colonized star systems that it holds.
/// </summary>
public partial class DepartmentOfTheInterior : ISerializable
{
	/// <summary>
	/// The growth stock that a star system needs for a population count, scaled by the growth limit
	/// modifier of the system or empire that it is computed for.
	/// </summary>
	public const string GrowthLimitFormula = "(Population * Population * 10 + 40) * (1 + Context.GrowthLimitModifier)";

	private readonly Empire empire;
	private readonly List<ColonizedStarSystem> starSystems = new List<ColonizedStarSystem>();
	private readonly Dictionary<StaticString, Population> populationsByAffinity = new Dictionary<StaticString, Population>();
	private readonly Dictionary<StaticString, List<int>> populationCollectionBonusThresholdsNotified = new Dictionary<StaticString, List<int>>();
	private readonly List<QuestEffect> questEffectsAffectingPopulation = new List<QuestEffect>();
	private readonly List<GameEntityGUID> serializableQuestEffectsAffectingPopulation = new List<GameEntityGUID>();
	private readonly List<SpaceRoots> spaceRoots = new List<SpaceRoots>();
	private readonly SimulationEffectParser simulationEffectParser = new SimulationEffectParser();
	private readonly Amplitude.WeakReference<IEventService> eventService;
	private float rebellionValue;

	public DepartmentOfTheInterior(Empire empire) : base(empire)
	{
		this.empire = empire;
		this.ColonizedStarSystems = this.starSystems.AsReadOnly();
		this.eventService = Services.GetServiceWeakRef<IEventService>();
		IDatabase<RebellionSuppressionAction> database = Databases.GetDatabase<RebellionSuppressionAction>(false);
		this.RebellionSuppressionActions = database != null ? database.GetValues() : new RebellionSuppressionAction[0];
	}

	public event Action<StaticString> OnPopulationCountChanged;

	public ReadOnlyCollection<ColonizedStarSystem> ColonizedStarSystems { get; private set; }

	public Dictionary<StaticString, Population> PopulationsByAffinity
	{
		get
		{
			return this.populationsByAffinity;
		}
	}

	public static float ComputeGrowthLimit(SimulationObjectWrapper context, float population, string customFormula)
	{
		return ComputeGrowthLimit(context.SimulationObject, population, customFormula);
	}

	public static float ComputeGrowthLimit(SimulationObject context, float population, string customFormula)
	{
		InterpreterContext interpreterContext = new InterpreterContext();
		interpreterContext.Register("Context", context);
		interpreterContext.Register("Population", population);
		object value = Interpreter.Execute(Interpreter.TokenizeToReversePolishNotation(customFormula ?? GrowthLimitFormula), interpreterContext);
		return value is float ? (float)value : 0f;
	}

	public Population GetPopulationByAffinity(StaticString affinity)
	{
		Population population;
		this.populationsByAffinity.TryGetValue(affinity, out population);
		return population;
	}

	/// <summary>
	/// The empire takes a star system as an outpost or a colony: the system joins the empire in the
	/// simulation and the game's repositories.
	/// </summary>
	public ColonizedStarSystem AddColonizedStarSystem(StarSystemNode node, StarSystemState state)
	{
		return this.AddColonizedStarSystem(new ColonizedStarSystem(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), this.empire, node, state));
	}

	private ColonizedStarSystem AddColonizedStarSystem(ColonizedStarSystem colonizedStarSystem)
	{
		this.starSystems.Add(colonizedStarSystem);
		this.empire.AddChild(colonizedStarSystem);
		Services.GetService<IGameEntityRepositoryService>().Register(colonizedStarSystem);
		Services.GetService<IColonizedStarSystemRepositoryService>().Register(colonizedStarSystem);
		this.BindStarSystemPopulation(colonizedStarSystem);
		return colonizedStarSystem;
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
	{
	}

	/// <summary>
	/// Its colonized star systems, each with its own save, and the active aspirations of its
	/// populations. Read back, a system that the empire holds and the save does not (one lost
	/// during the game) leaves the empire, one that the save holds too loses the planets that the
	/// save does not hold (destroyed during the game) and takes the state that the save holds, and
	/// one at a node where the empire holds none yet (one founded during the game) joins the
	/// empire; then its populations take up their aspirations again.
	/// </summary>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
	{
		List<ColonizedStarSystem> starSystems = serializer.SerializeElement("StarSystems", this.starSystems);
		Dictionary<StaticString, string[]> aspirations = serializer.SerializeElement("ActiveAspirations", this.populationsByAffinity.ToDictionary(pair => pair.Key, pair => pair.Value.ActiveAspirations.Select(aspiration => (string)aspiration.Name).ToArray()));
		if (serializer.Mode == Serializer.SerializationMode.Read)
		{
			foreach (ColonizedStarSystem lost in this.starSystems.Where(candidate => !starSystems.Any(colonizedStarSystem => colonizedStarSystem.Node == candidate.Node)).ToArray())
			{
				this.RemoveColonizedStarSystemAndPlanets(lost);
			}
			foreach (ColonizedStarSystem colonizedStarSystem in starSystems)
			{
				ColonizedStarSystem held = this.starSystems.FirstOrDefault(candidate => candidate.Node == colonizedStarSystem.Node);
				if (held != null)
				{
					foreach (ColonizedPlanet lost in held.PlanetsColonized.Where(candidate => !colonizedStarSystem.PlanetsColonized.Any(colonizedPlanet => colonizedPlanet.Orbit == candidate.Orbit)).ToArray())
					{
						held.Node.Planets[lost.Orbit].Decolonize();
					}
					held.SetState(colonizedStarSystem.State, true);
					continue;
				}
				colonizedStarSystem.Load(this.empire);
				this.AddColonizedStarSystem(colonizedStarSystem);
			}
			foreach (KeyValuePair<StaticString, string[]> populationAspirations in aspirations)
			{
				foreach (string aspiration in populationAspirations.Value)
				{
					this.populationsByAffinity[populationAspirations.Key].ActivateAspiration(Databases.GetDatabase<PopulationAspirationDefinition>().GetValue(aspiration));
				}
			}
			this.RefreshPopulationsAspirations();
		}
	}

	/// <summary>
	/// The empire loses a star system: its planets are decolonized and the system leaves the empire
	/// and the game's repositories, lost.
	/// </summary>
	public void RemoveColonizedStarSystemAndPlanets(ColonizedStarSystem colonizedStarSystem)
	{
		if (!this.starSystems.Remove(colonizedStarSystem))
		{
			return;
		}
		IGameEntityRepositoryService gameEntityRepositoryService = Services.GetService<IGameEntityRepositoryService>();
		foreach (ColonizedPlanet colonizedPlanet in colonizedStarSystem.PlanetsColonized.ToArray())
		{
			colonizedPlanet.Decolonize();
			gameEntityRepositoryService.Unregister(colonizedPlanet);
			colonizedPlanet.Unbind();
			colonizedPlanet.Dispose();
		}
		colonizedStarSystem.PlanetsColonized.Clear();
		colonizedStarSystem.SetState(StarSystemState.Lost);
		Services.GetService<IColonizedStarSystemRepositoryService>().Unregister(colonizedStarSystem);
		gameEntityRepositoryService.Unregister(colonizedStarSystem);
		this.empire.RemoveChild(colonizedStarSystem);
		colonizedStarSystem.Dispose();
		this.empire.Refresh(false);
		this.RefreshPopulationsAspirations();
		MajorEmpire majorEmpire = this.empire as MajorEmpire;
		if (majorEmpire != null && majorEmpire.HasBeenEliminated)
		{
			this.eventService.Target.Notify(new EventEmpireEliminated(this.empire));
		}
	}

	/// <summary>The room that a colonized planet has left for population.</summary>
	public void ComputeColonizedPlanetReserveLevels(ColonizedPlanet colonizedPlanet)
	{
		colonizedPlanet.SetPropertyBaseValue(SimulationProperties.Planet.PopulationReserve, Math.Max(0, colonizedPlanet.MaxPopulation - colonizedPlanet.PopulationCount));
	}

	/// <summary>Whether the empire can buy outposts rather than found them with a ship.</summary>
	public bool CanBuyOutposts
	{
		get
		{
			return this.empire.GetPropertyValue(SimulationProperties.Empire.CanBuyOutposts) > 0f;
		}
	}

	/// <summary>The node of the empire's home system: that of its first colony, if it holds one.</summary>
	public StarSystemNode HomeSystemNode
	{
		get
		{
			return this.starSystems.Count > 0 ? this.starSystems[0].Node : null;
		}
	}

	/// <summary>Whether the empire founds its colonies with a super colonizer.</summary>
	public bool HasSuperColonizer
	{
		get
		{
			return this.empire.GetPropertyValue(SimulationProperties.Empire.HasSuperColonizer) > 0f;
		}
	}

	/// <summary>Whether the empire spreads through space roots: it has grown some.</summary>
	public bool CanUseRoots()
	{
		return this.spaceRoots.Count > 0;
	}

	/// <summary>What the decolonization of the star system gives back: each refund, once a population unit.</summary>
	public Pair<StaticString, float>[] ComputeResourceAmounts(StarSystemDecolonizeImprovementDefinition definition, ColonizedStarSystem colonizedStarSystem)
	{
		return (definition.RefundsPerPopulation ?? new EntityActionCost[0]).Select(refund => new Pair<StaticString, float> { First = refund.ResourceName, Second = refund.Value * colonizedStarSystem.PopulationCount }).ToArray();
	}

	public float GetRebellionProgressPerTurn()
	{
		return this.empire.GetPropertyValue(SimulationProperties.Empire.RebellionProgressPerTurn);
	}

	public float GetRebellionTriggerValue()
	{
		return this.empire.GetPropertyValue(SimulationProperties.Empire.RebellionTriggerValue);
	}

	public void Register(SpaceRoots instance)
	{
		this.spaceRoots.Add(instance);
		instance.Node.Roots = instance;
	}

	public void Unregister(SpaceRoots instance)
	{
		this.spaceRoots.Remove(instance);
		instance.Node.Roots = null;
	}

	public IEnumerator<SpaceRoots> GetEnumerator()
	{
		return this.spaceRoots.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>Each population of the order takes up its desire, and the populations hold them.</summary>
	public bool Execute(OrderApplyPopulationDesires order)
	{
		IDatabase<PopulationAspirationDefinition> database = Databases.GetDatabase<PopulationAspirationDefinition>();
		foreach (KeyValuePair<StaticString, StaticString> desire in order.DesiresToApply)
		{
			Population population = this.GetPopulationByAffinity(desire.Key);
			PopulationAspirationDefinition aspiration = database.GetValue(desire.Value);
			if (population == null || aspiration == null)
			{
				return false;
			}
			population.ActivateAspiration(aspiration);
		}
		this.RefreshPopulationsAspirations();
		this.empire.Refresh(false);
		return true;
	}

	/// <summary>The empire founds a colony on a star system that no empire holds, on each of its planets.</summary>
	public bool Execute(OrderColonizeStarSystem order)
	{
		if (Services.GetService<IColonizedStarSystemRepositoryService>().GetValues().Any(colony => colony.Node == order.StarSystem))
		{
			return false;
		}
		ColonizedStarSystem colonizedStarSystem = this.AddColonizedStarSystem(order.StarSystem, StarSystemState.Colony);
		foreach (Planet planet in order.StarSystem.Planets)
		{
			colonizedStarSystem.ColonizePlanet(planet);
		}
		this.empire.Refresh(false);
		Services.GetService<IContextualDiplomacyService>().NotifySystemColonized(colonizedStarSystem);
		return true;
	}

	/// <summary>The rebellion moves on as a turn begins, and the colonies tell of it.</summary>
	public void UpdateGameState(GameServerState_Turn_Main gameState)
	{
		this.RebellionValue += this.GetRebellionProgressPerTurn();
		foreach (ColonizedStarSystem colonizedStarSystem in this.starSystems)
		{
			colonizedStarSystem.NotifyRebellionValueChanged();
		}
	}

	/// <summary>The collection bonuses follow the populations that the turn's end changed.</summary>
	public void UpdateGameState(GameServerState_Turn_Finished gameState)
	{
		this.UpdatePopulationCollectionBonuses(false);
	}

	/// <summary>The populations' desires are drawn as a turn begins; a turn continued from a save keeps those saved.</summary>
	public void UpdateGameState(GameClientState_Turn_Main gameState)
	{
		if (!gameState.ContinuesSavedTurn)
		{
			this.ComputePopulationsDesires();
		}
	}

	public void UpdateGameState(GameClientState_Turn_Finished gameState)
	{
		gameState.RegisterStep("GameClientState_Turn_End_UpdateMaximumSystemGrowthStock", this.GameClientState_Turn_End_UpdateMaximumSystemGrowthStock);
		gameState.RegisterStep("GameClientState_Turn_End_ComputeGrowth", this.GameClientState_Turn_End_ComputeGrowth);
		gameState.RegisterStep("GameClientState_Turn_End_ComputeParasite", this.GameClientState_Turn_End_ComputeParasite);
		gameState.RegisterStep("GameClientState_Turn_End_ComputeIndustryBasedOutpostsProgress", this.GameClientState_Turn_End_ComputeIndustryBasedOutpostsProgress);
		gameState.RegisterStep("GameClientState_Turn_End_CancelEmptyOutposts", this.GameClientState_Turn_End_CancelEmptyOutposts);
	}

	/// <summary>The star systems of an empire population that offer the same desire.</summary>
	private class OutputDesireData
	{
		private readonly List<PopulationStarSystem> providers = new List<PopulationStarSystem>();

		public int AppearancesCount
		{
			get
			{
				return this.providers.Count;
			}
		}

		public void AddProvider(PopulationStarSystem provider)
		{
			this.providers.Add(provider);
		}

		public void ClearProviders()
		{
			this.providers.Clear();
		}
	}
}
