/*
 * Keeps the diplomacy descriptors of guardian and super-guardian populations in step with whether
 * their owning empire is at war with an empire whose faction has the guardian trait. LoadGame
 * caches eight descriptors from the database, records which major empires have the trait, and
 * subscribes to every non-eliminated major empire's relation change event. When a relation change
 * involves a trait holder, both empires have their guardian populations' descriptors swapped to
 * the war or peace variant. Releasing unsubscribes and clears the cached collections, so LoadGame
 * must run before any lookup or update.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuardiansManager : GameAncillary, IGuardiansService, global::Amplitude.Unity.Framework.IService
{
    public static readonly StaticString GuardianAffinityName = "AffinityGuardians";
    public static readonly StaticString GuardianAnomalyDescriptorName = "PlanetAnomalyGuardian";
    public static readonly StaticString GuardianCuriosityType = "CuriosityTypeGuardian";
    private static readonly StaticString GuardianTrait = "FactionTraitGuardians";
    /// <summary>
    /// Indices of the non-eliminated major empires whose faction had GuardianTrait when LoadGame
    /// ran; the shown code fills it only there.
    /// </summary>
    private List<int> empiresWithGuardians;
    /// <summary>
    /// The departments whose DiplomaticRelationStateChange event this manager subscribed to, kept
    /// so Releasing can unsubscribe from each one.
    /// </summary>
    private List<DepartmentOfForeignAffairs> departmentsOfForeignAffairs;
    private List<DepartmentOfTheInterior> departmentsOfTheInterior;
    private IColonizedStarSystemRepositoryService systemRepositoryService;
    /// <summary>
    /// {0} is a short affinity name and {1} the population class's type string, so "Guardian" gives
    /// a name starting "GuardianDiplomacyPeace" followed by that type string.
    /// </summary>
    private static readonly string PeacePopulationDescriptorFormat = "{0}DiplomacyPeace{1}";
    /// <summary>
    /// Descriptors keyed by name, filled once in LoadGame and only read afterwards by
    /// UpdatePopulationDiplomacyDescriptor.
    /// </summary>
    private Dictionary<StaticString, Amplitude.Unity.Simulation.SimulationDescriptor> populationDescriptors;
    /// <summary>
    /// Gives the descriptor type the cached descriptors must carry, for example "GuardianDiplomacy"
    /// or "SuperGuardianDiplomacy".
    /// </summary>
    private static readonly string PopulationDescriptorTypeFormat = "{0}Diplomacy";
    public static readonly StaticString ShortGuardianAffinityName = "Guardian";
    public static readonly StaticString ShortSuperGuardianAffinityName = "SuperGuardian";
    public static readonly StaticString SuperGuardianAffinityName = "AffinitySuperGuardians";
    private static readonly string WarPopulationDescriptorFormat = "{0}DiplomacyWar{1}";

    public GuardiansManager()
    {
    }

    /// <summary>
    /// Resolves the colonized star system repository before registering this manager as
    /// IGuardiansService, so the assertion fails if that binding yielded nothing.
    /// </summary>
    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices(serviceContainer);
        yield return base.BindService<IColonizedStarSystemRepositoryService>(delegate (IColonizedStarSystemRepositoryService service) {
            this.systemRepositoryService = service;
        });
        Game.AssertNotNull(this.systemRepositoryService);
        serviceContainer.AddService<IGuardiansService>(this);
    }

    /// <summary>
    /// Reacts only when both sides are major empires and at least one of them held the guardian
    /// trait at load. Both are refreshed because either one's war state may have changed; for
    /// example, if trait holder 2 and empire 5 go to war, empire 5's guardian populations switch to
    /// war descriptors while empire 2's stay at peace, because trait holders are never counted as
    /// at war.
    /// </summary>
    private void DepartmentOfForeignAffairs_DiplomaticRelationStateChange(object sender, DiplomaticRelationStateChangeEventArgs e)
    {
        MajorEmpire empire = e.Empire as MajorEmpire;
        if (empire != null)
        {
            MajorEmpire empireWithWhichTheStatusChange = e.EmpireWithWhichTheStatusChange as MajorEmpire;
            if ((empireWithWhichTheStatusChange != null) && (this.empiresWithGuardians.Contains(empire.Index) || this.empiresWithGuardians.Contains(empireWithWhichTheStatusChange.Index)))
            {
                this.UpdateGuardiansDiplomacyDescriptors(empire);
                this.UpdateGuardiansDiplomacyDescriptors(empireWithWhichTheStatusChange);
            }
        }
    }

    /// <summary>
    /// A trait holder always returns false. Any other empire returns true as soon as one other
    /// non-eliminated trait holder has the War diplomatic ability with it, as checked by
    /// HasDiplomaticAbility. It reads empiresWithGuardians, so it needs LoadGame to have run first.
    /// </summary>
    public bool IsAtWarWithGuardians(MajorEmpire empire)
    {
        if (this.empiresWithGuardians.Contains(empire.Index))
        {
            return false;
        }
        foreach (MajorEmpire otherEmpire in base.Game.EnumerableNonEliminatedMajorEmpires)
        {
            if (otherEmpire != empire)
            {
                if (!this.empiresWithGuardians.Contains(otherEmpire.Index))
                {
                    continue;
                }
                if (DepartmentOfForeignAffairs.HasDiplomaticAbility(empire, otherEmpire, DiplomaticAbilityDefinition.Names.War))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Caches two affinities times two diplomatic states times two population classes, eight
    /// descriptors in all, each checked against its affinity's descriptor type. A missing
    /// descriptor is only logged, so later swaps to it log again instead of throwing.
    /// </summary>
    public override IEnumerator LoadGame(Game game)
    {
        yield return base.LoadGame(game);
        this.populationDescriptors = new Dictionary<StaticString, Amplitude.Unity.Simulation.SimulationDescriptor>();
        StaticString type = string.Format(PopulationDescriptorTypeFormat, ShortGuardianAffinityName);
        this.AddDescriptorToDictionary(type, string.Format(PeacePopulationDescriptorFormat, ShortGuardianAffinityName, typeof(PopulationStarSystem)));
        this.AddDescriptorToDictionary(type, string.Format(PeacePopulationDescriptorFormat, ShortGuardianAffinityName, typeof(PopulationPlanet)));
        this.AddDescriptorToDictionary(type, string.Format(WarPopulationDescriptorFormat, ShortGuardianAffinityName, typeof(PopulationStarSystem)));
        this.AddDescriptorToDictionary(type, string.Format(WarPopulationDescriptorFormat, ShortGuardianAffinityName, typeof(PopulationPlanet)));
        type = string.Format(PopulationDescriptorTypeFormat, ShortSuperGuardianAffinityName);
        this.AddDescriptorToDictionary(type, string.Format(PeacePopulationDescriptorFormat, ShortSuperGuardianAffinityName, typeof(PopulationStarSystem)));
        this.AddDescriptorToDictionary(type, string.Format(PeacePopulationDescriptorFormat, ShortSuperGuardianAffinityName, typeof(PopulationPlanet)));
        this.AddDescriptorToDictionary(type, string.Format(WarPopulationDescriptorFormat, ShortSuperGuardianAffinityName, typeof(PopulationStarSystem)));
        this.AddDescriptorToDictionary(type, string.Format(WarPopulationDescriptorFormat, ShortSuperGuardianAffinityName, typeof(PopulationPlanet)));
        this.empiresWithGuardians = new List<int>();
        this.departmentsOfForeignAffairs = new List<DepartmentOfForeignAffairs>();
        this.departmentsOfTheInterior = new List<DepartmentOfTheInterior>();
        // Eliminated empires are skipped here, so they are neither recorded as trait holders nor
        // subscribed to.
        foreach (MajorEmpire empire in game.EnumerableNonEliminatedMajorEmpires)
        {
            if (empire.Faction.HasTrait(GuardianTrait))
            {
                this.empiresWithGuardians.Add(empire.Index);
            }
            DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
            Game.AssertNotNull(agency);
            this.departmentsOfTheInterior.Add(agency);
            DepartmentOfForeignAffairs affairs = empire.GetAgency<DepartmentOfForeignAffairs>();
            Game.AssertNotNull(affairs);
            affairs.DiplomaticRelationStateChange += new EventHandler<DiplomaticRelationStateChangeEventArgs>(this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange);
            this.departmentsOfForeignAffairs.Add(affairs);
        }
    }

    /// <summary>
    /// Removal builds a new delegate, which still matches the subscribed one because delegate
    /// equality compares target and method.
    /// </summary>
    protected override void Releasing()
    {
        if (this.departmentsOfForeignAffairs != null)
        {
            for (int i = 0; i < this.departmentsOfForeignAffairs.Count; i++)
            {
                this.departmentsOfForeignAffairs[i].DiplomaticRelationStateChange -= new EventHandler<DiplomaticRelationStateChangeEventArgs>(this.DepartmentOfForeignAffairs_DiplomaticRelationStateChange);
            }
            this.departmentsOfForeignAffairs.Clear();
        }
        if (this.departmentsOfTheInterior != null)
        {
            this.departmentsOfTheInterior.Clear();
        }
        if (this.populationDescriptors != null)
        {
            this.populationDescriptors.Clear();
        }
        base.Releasing();
    }

    public override void UnbindServices(IServiceContainer serviceContainer)
    {
        serviceContainer.RemoveService<IGuardiansService>();
        this.systemRepositoryService = null;
        base.UnbindServices(serviceContainer);
    }

    /// <summary>
    /// Adds change, which may be negative, to every major empire's GlobalGuardiansCount base value,
    /// eliminated ones included; a base of 3 with a change of -1 becomes 2, and each empire is then
    /// refreshed.
    /// </summary>
    public void UpdateGlobalGuardianCount(int change)
    {
        foreach (MajorEmpire empire in this.Game.EnumerableMajorEmpires)
        {
            float guardiansCount = empire.GetPropertyBaseValue(SimulationProperties.Empire.GlobalGuardiansCount) + change;
            empire.SetPropertyBaseValue(SimulationProperties.Empire.GlobalGuardiansCount, guardiansCount);
            empire.Refresh(false);
        }
    }

    /// <summary>
    /// The war state is computed once for the empire and applied to every guardian and
    /// super-guardian population it owns.
    /// </summary>
    public void UpdateGuardiansDiplomacyDescriptors(MajorEmpire empire)
    {
        bool isAtWar = this.IsAtWarWithGuardians(empire);
        DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
        Game.AssertNotNull(agency);
        for (int i = 0; i < agency.ColonizedStarSystems.Count; i++)
        {
            Population superGuardianPopulation;
            ColonizedStarSystem system = agency.ColonizedStarSystems[i];
            Game.AssertNotNull(system);
            Population guardianPopulation = system.GetPopulationByAffinity(GuardianAffinityName);
            if (guardianPopulation != null)
            {
                this.UpdatePopulationDiplomacyDescriptor(guardianPopulation, isAtWar);
            }
            if ((superGuardianPopulation = system.GetPopulationByAffinity(SuperGuardianAffinityName)) != null)
            {
                this.UpdatePopulationDiplomacyDescriptor(superGuardianPopulation, isAtWar);
            }
            // Planets are scanned only in systems whose system-level population has either
            // affinity, so a planet's guardian population in a system without one is left
            // unchanged.
            if ((guardianPopulation != null) || (superGuardianPopulation != null))
            {
                for (int j = 0; j < system.PlanetsColonized.Count; j++)
                {
                    Population planetSuperGuardianPopulation;
                    ColonizedPlanet planet = system.PlanetsColonized[j];
                    Game.AssertNotNull(planet);
                    Population planetGuardianPopulation = planet.GetPopulationByAffinity(GuardianAffinityName);
                    if (planetGuardianPopulation != null)
                    {
                        this.UpdatePopulationDiplomacyDescriptor(planetGuardianPopulation, isAtWar);
                    }
                    if ((planetSuperGuardianPopulation = planet.GetPopulationByAffinity(SuperGuardianAffinityName)) != null)
                    {
                        this.UpdatePopulationDiplomacyDescriptor(planetSuperGuardianPopulation, isAtWar);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the descriptor name from the war state, the affinity and the population's runtime
    /// type string. Any affinity other than super guardian uses "Guardian"; a super-guardian
    /// PopulationPlanet at war gives "SuperGuardianDiplomacyWar" followed by that type string.
    /// Type.ToString here must match the typeof formatting used in LoadGame, so a population of any
    /// class other than the two cached ones finds no descriptor and only logs.
    /// </summary>
    public void UpdatePopulationDiplomacyDescriptor(Population population, bool isAtWar)
    {
        string format = isAtWar ? WarPopulationDescriptorFormat : PeacePopulationDescriptorFormat;
        StaticString shortAffinityName = (population.Affinity == SuperGuardianAffinityName) ? ShortSuperGuardianAffinityName : ShortGuardianAffinityName;
        string populationType = population.GetType().ToString();
        StaticString descriptorName = string.Format(format, shortAffinityName, populationType);
        Amplitude.Unity.Simulation.SimulationDescriptor descriptor;
        if (!this.populationDescriptors.TryGetValue(descriptorName, out descriptor))
        {
            Game.LogError("Could not retrieve SimulationDescriptor '{0}'", new object[] { descriptorName });
        }
        else
        {
            population.SwapDescriptor(descriptor);
            population.Refresh(false);
        }
    }

    /// <summary>
    /// Looks the name up in the descriptor database and asserts its type matches. Dictionary.Add
    /// throws if the same name is added twice, and a failed lookup is logged and skipped.
    /// </summary>
    private void AddDescriptorToDictionary(StaticString descriptorType, StaticString descriptorName)
    {
        IDatabase<Amplitude.Unity.Simulation.SimulationDescriptor> database = Databases.GetDatabase<Amplitude.Unity.Simulation.SimulationDescriptor>(false);
        Game.AssertNotNull(database);
        Amplitude.Unity.Simulation.SimulationDescriptor descriptor;
        if (!database.TryGetValue(descriptorName, out descriptor))
        {
            Game.LogError("Could not retrieve SimulationDescriptor '{0}'", new object[] { descriptorName });
        }
        else
        {
            Data.Assert(descriptor.Type == descriptorType, "'{0}' should be of type '{1}'", new object[] { descriptorName, descriptorType });
            this.populationDescriptors.Add(descriptorName, descriptor);
        }
    }
}
