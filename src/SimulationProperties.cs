/*
 * Collects simulation property names as shared StaticString values, grouped in nested classes by
 * the object that holds them, so that rules and GUI code all use one spelling. Each field is
 * static readonly, so its StaticString is made once when the class is first used, and its text
 * equals the field's name. The nested class names match game types such as Empire and Population.
 * Inside SimulationProperties, the bare name Empire refers to the nested class, so callers write
 * SimulationProperties.Empire.
 */
using Amplitude;

/// <summary>
/// The names of the simulation properties that the game's rules read and write, by the kind of
/// object that holds them.
/// </summary>
public static class SimulationProperties {
	public static class Empire {
		/// <summary>
		/// Empire-level values: guardians, rebellion progress and trigger, blockade multiplier,
		/// probe lifetime, outpost buying and super-colonizer flags, game speed, system count,
		/// over-colonization values, turn counters and manpower.
		/// </summary>
		public static readonly StaticString GlobalGuardiansCount = "GlobalGuardiansCount";
		public static readonly StaticString RebellionProgressPerTurn = "RebellionProgressPerTurn";
		public static readonly StaticString RebellionTriggerValue = "RebellionTriggerValue";
		public static readonly StaticString TradingRouteBlockadePowerMultiplier = "TradingRouteBlockadePowerMultiplier";
		public static readonly StaticString ProbeBaseLifetime = "ProbeBaseLifetime";
		public static readonly StaticString CanBuyOutposts = "CanBuyOutposts";
		public static readonly StaticString HasSuperColonizer = "HasSuperColonizer";
		public static readonly StaticString GameSpeedMultiplier = "GameSpeedMultiplier";
		public static readonly StaticString SystemCount = "SystemCount";
		public static readonly StaticString OverColonizationThreshold = "OverColonizationThreshold";
		public static readonly StaticString OverColonizationConstant = "OverColonizationConstant";
		public static readonly StaticString TurnsBeforeNextFreeSuperColonization = "TurnsBeforeNextFreeSuperColonization";
		public static readonly StaticString PlayDeckChangeCostRemainingTurns = "PlayDeckChangeCostRemainingTurns";
		public static readonly StaticString Manpower = "Manpower";
	}

	public static class Fleet {
		/// <summary>
		/// Fleet-level powers for blockading trade routes and for sieges.
		/// </summary>
		public static readonly StaticString TradingRouteBlockadePower = "TradingRouteBlockadePower";
		public static readonly StaticString SiegePower = "SiegePower";
	}

	public static class Ship {
		/// <summary>
		/// Per-ship values for movement, destruction charging, military power, health, fighters,
		/// camouflage, capture, shield and manpower.
		/// </summary>
		public static readonly StaticString Movement = "Movement";
		public static readonly StaticString SpentMovement = "SpentMovement";
		public static readonly StaticString PlanetDestructionWeapons = "PlanetDestructionWeapons";
		public static readonly StaticString DestructionChargeDuration = "DestructionChargeDuration";
		public static readonly StaticString DestructionChargeStartTurn = "DestructionChargeStartTurn";
		public static readonly StaticString OffensiveMilitaryPower = "OffensiveMilitaryPower";
		public static readonly StaticString DefensiveMilitaryPower = "DefensiveMilitaryPower";
		public static readonly StaticString MaximumHealth = "MaximumHealth";
		public static readonly StaticString Damage = "Damage";
		public static readonly StaticString FighterUnitsCount = "FighterUnitsCount";
		public static readonly StaticString Camouflage = "Camouflage";
		public static readonly StaticString CanBeCapturedAfterEncounter = "CanBeCapturedAfterEncounter";
		public static readonly StaticString Shield = "Shield";
		public static readonly StaticString ShipManpowerStock = "ShipManpowerStock";

		/// <summary>The ship's efficiency at the range (Long, Medium or Short).</summary>
		public static StaticString RangeEfficiency(object range) {
			// Joins the range's text with a suffix, so a range whose ToString is Long gives
			// "LongRangeEfficiency". A null range gives "RangeEfficiency", because concatenation
			// treats null as empty. Unlike the fields, each call builds a new StaticString.
			return range + "RangeEfficiency";
		}
	}

	/// <summary>What a ship dealt, took and sent during a battle.</summary>
	public static class EncounterShip {
		/// <summary>
		/// A ship's battle tallies: damage dealt and taken, each with the parts absorbed by shield
		/// and by hull plating, then shots sent and received with their hits, and active boarding
		/// pods.
		/// </summary>
		public static readonly StaticString DamageApplied = "DamageApplied";
		public static readonly StaticString DamageAppliedAbsorbedByShield = "DamageAppliedAbsorbedByShield";
		public static readonly StaticString DamageAppliedAbsorbedByHullPlating = "DamageAppliedAbsorbedByHullPlating";
		public static readonly StaticString DamageReceived = "DamageReceived";
		public static readonly StaticString DamageReceivedAbsorbedByShield = "DamageReceivedAbsorbedByShield";
		public static readonly StaticString DamageReceivedAbsorbedByHullPlating = "DamageReceivedAbsorbedByHullPlating";
		public static readonly StaticString TotalShotSent = "TotalShotSent";
		public static readonly StaticString TotalHitSent = "TotalHitSent";
		public static readonly StaticString TotalShotReceived = "TotalShotReceived";
		public static readonly StaticString TotalHitReceived = "TotalHitReceived";
		public static readonly StaticString ActiveBoardingPodCount = "ActiveBoardingPodCount";
	}

	public static class EncounterGroup {
		/// <summary>
		/// The shares of a battle group's fighters in offensive and in defensive stance.
		/// </summary>
		public static readonly StaticString FightersWithOffensiveStanceRatio = "FightersWithOffensiveStanceRatio";
		public static readonly StaticString FightersWithDefensiveStanceRatio = "FightersWithDefensiveStanceRatio";
	}

	public static class StarSystem {
		/// <summary>
		/// System values: growth and production stocks and their nets, political opposition,
		/// blockade power and happiness. Defense, MaximumDefense and NetDefense are what
		/// GuiColonizedStarSystem shows as stock, maximum and net defense; its DefenseRatio divides
		/// Defense by MaximumDefense.
		/// </summary>
		public static readonly StaticString SystemGrowthStock = "SystemGrowthStock";
		public static readonly StaticString MaximumSystemGrowthStock = "MaximumSystemGrowthStock";
		public static readonly StaticString NetSystemGrowth = "NetSystemGrowth";
		public static readonly StaticString SystemProductionStock = "SystemProductionStock";
		public static readonly StaticString NetSystemProduction = "NetSystemProduction";
		public static readonly StaticString OutpostToColonyProduction = "OutpostToColonyProduction";
		public static readonly StaticString PoliticalOpposition = "PoliticalOpposition";
		public static readonly StaticString BlockadeOrbitingMilitaryPower = "BlockadeOrbitingMilitaryPower";
		public static readonly StaticString Happiness = "Happiness";
		public static readonly StaticString Defense = "Defense";
		public static readonly StaticString MaximumDefense = "MaximumDefense";
		public static readonly StaticString NetDefense = "NetDefense";
	}

	public static class Planet {
		/// <summary>
		/// Planet values: population with its maximums, over-population percent and reserve,
		/// guardians, and raw dust, food, industry, prestige and science yields.
		/// </summary>
		public static readonly StaticString Population = "Population";
		public static readonly StaticString MaximumPopulation = "MaximumPopulation";
		public static readonly StaticString BaseMaximumPopulation = "BaseMaximumPopulation";
		public static readonly StaticString PopulationPercentForOverPopulation = "PopulationPercentForOverPopulation";
		public static readonly StaticString PopulationReserve = "PopulationReserve";
		public static readonly StaticString Guardians = "Guardians";
		public static readonly StaticString PlanetRawDust = "PlanetRawDust";
		public static readonly StaticString PlanetRawFood = "PlanetRawFood";
		public static readonly StaticString PlanetRawIndustry = "PlanetRawIndustry";
		public static readonly StaticString PlanetRawPrestige = "PlanetRawPrestige";
		public static readonly StaticString PlanetRawScience = "PlanetRawScience";
	}

	public static class Population {
		/// <summary>
		/// Count is the base value in which PopulationPlanet keeps its count and which
		/// AddPopulation and RemovePopulation change.
		/// </summary>
		public static readonly StaticString Count = "Count";
		public static readonly StaticString GrowthScore = "GrowthScore";
	}
}
