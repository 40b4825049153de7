/*
 * Models one planet that an empire has colonized, layered over the galaxy-level Planet it was
 * created from: its simulation object starts as a copy of that planet's, then gains per-affinity
 * populations, planet improvements and colonized resource deposits as simulation children. Changes
 * to planet-category properties and descriptors listed in two databases are mirrored onto the
 * underlying Planet, so both objects report the same values. The planet binds to a
 * ColonizedStarSystem, which supplies the Empire, the DepartmentOfTheInterior and state-change
 * events. After deserialization, Load must run before Bind so that children, descriptors and the
 * terraformation handler are restored. On every refresh and on the system becoming a colony, any
 * pending Guardians property value is converted into a real guardian population.
 */
using Amplitude;
using Amplitude.AI.Loader;
using Amplitude.Extensions;
using Amplitude.Serialization;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Math;
using Amplitude.Unity.Multimedia;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Simulation.Advanced;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using UnityEngine;

[SerializationVersion(1)]
public class ColonizedPlanet : SimulationObjectWrapper, IConstructibleContext, ICappedPopulationOwner<Population>, IGameEntity, IGalaxyEntityMappingOverride, ILocalizedNameProvider, IPopulationOwner<Population>, ICostResolutionContext
{
    public static readonly StaticString ReadOnlyPlanetStatusColonized = new StaticString("PlanetStatusColonized");

    /// <summary>
    /// Both categories are handed to the construction system through IConstructibleContext, so
    /// queued improvements of either kind can target this planet.
    /// </summary>
    private static readonly StaticString[] ConstructibleCategories = new StaticString[2] { PlanetImprovementDefinition.ReadOnlyCategory, PlanetActionImprovementDefinition.ReadOnlyCategory };

    private static readonly StaticString ReadOnlyDefaultClass = new StaticString("ClassColonizedPlanet");

    /// <summary>
    /// Read-only wrapper over planetImprovements, created on the first read of PlanetImprovements
    /// and reused afterwards.
    /// </summary>
    private ReadOnlyCollection<PlanetImprovement> cachedPlanetImprovements;

    /// <summary>
    /// Only the improvements owned by this planet; AddPlanetImprovement keeps it at no more than
    /// one entry by clearing it before each add.
    /// </summary>
    private List<PlanetImprovement> planetImprovements = new List<PlanetImprovement>();

    /// <summary>
    /// One population object per affinity key; the add and remove paths create and destroy entries
    /// so an affinity whose count reaches zero leaves the dictionary.
    /// </summary>
    private readonly Dictionary<StaticString, Population> populationsByAffinity = new Dictionary<StaticString, Population>();

    /// <summary>
    /// Re-entrancy flag for CheckForNewGuardianPopulation; each exit path of that method resets it
    /// to false.
    /// </summary>
    private bool isCheckingForNewGuardianPopulations;

    /// <summary>
    /// Static cache shared by every instance, built lazily from the database by
    /// PropagatedPlanetProperties.
    /// </summary>
    private static List<StaticString> propagatedPlanetProperties;

    private static List<StaticString> propagatedPlanetDescriptors;

    private List<ColonizedResourceDeposit> colonizedResourceDeposits;

    private ReadOnlyCollection<ColonizedResourceDeposit> colonizedResourceDepositsReadOnly;

    /// <summary>
    /// Null after the protected constructor runs; the Planet getter resolves it later from the star
    /// system node and Orbit.
    /// </summary>
    private Planet referencePlanet;

    private DepartmentOfTheInterior departmentOfTheInterior;

    public ColonizedPlanet(GameEntityGUID guid, ColonizedStarSystem colonizedStarSystem, Planet referencePlanet)
        : base("ColonizedPlanet#" + guid)
    {
        GUID = guid;
        ColonizedStarSystem = colonizedStarSystem;
        this.referencePlanet = referencePlanet;
        // Orbit is stored separately because it is serialized and later used to look the planet up
        // again in the node's Planets array.
        Orbit = referencePlanet.Orbit;
        // The simulation object must be copied from the planet before deposits and the colonized
        // descriptor are added, otherwise those additions would be overwritten or applied to an
        // empty object.
        BuildSimulationObject(referencePlanet);
        colonizedResourceDeposits = new List<ColonizedResourceDeposit>();
        CreateColonizedResourceDeposits(referencePlanet);
        // Colonize refreshes ColonizedStarSystem, so the star system must already be assigned
        // above.
        Colonize();
    }

    /// <summary>
    /// Used by deserialization; fields are then filled by SerializeAttributes and
    /// SerializeElements, and the planet reference is resolved lazily through the Planet getter.
    /// </summary>
    protected ColonizedPlanet()
    {
    }

    public GameEntityGUID GUID { get; private set; }

    public ColonizedStarSystem ColonizedStarSystem { get; private set; }

    public int Orbit { get; private set; }

    /// <summary>
    /// Null whenever the planet is unbound, so callers such as DepartmentOfTheInterior need a bound
    /// planet.
    /// </summary>
    public Empire Empire
    {
        get
        {
            if (ColonizedStarSystem != null)
            {
                return ColonizedStarSystem.Empire;
            }
            return null;
        }
    }

    IGameEntity ICostResolutionContext.StockLocation
    {
        get
        {
            return ColonizedStarSystem;
        }
    }

    SimulationObject ICostResolutionContext.StockLocationSimulationObject
    {
        get
        {
            return ColonizedStarSystem.SimulationObject;
        }
    }

    SimulationObject ICostResolutionContext.SimulationObject
    {
        get
        {
            return base.SimulationObject;
        }
    }

    StaticString[] IConstructibleContext.ConstructibleCategories
    {
        get
        {
            return ConstructibleCategories;
        }
    }

    public Planet Planet
    {
        get
        {
            // Resolution happens only once; after the field is set it is returned even if the star
            // system changes later.
            if (referencePlanet == null && ColonizedStarSystem != null && ColonizedStarSystem.Node != null)
            {
                referencePlanet = ColonizedStarSystem.Node.Planets[Orbit];
            }
            return referencePlanet;
        }
    }

    public string LocalizedName
    {
        get
        {
            // Reads the name from the node's planet at Orbit rather than referencePlanet, so it
            // needs ColonizedStarSystem and its Node to be set.
            return ColonizedStarSystem.Node.Planets[Orbit].LocalizedName;
        }
    }

    public ReadOnlyCollection<ColonizedResourceDeposit> ColonizedResourceDeposits
    {
        get
        {
            if (colonizedResourceDepositsReadOnly == null)
            {
                // AsReadOnly wraps the list, so later additions and removals show through the
                // cached wrapper.
                colonizedResourceDepositsReadOnly = colonizedResourceDeposits.AsReadOnly();
            }
            return colonizedResourceDepositsReadOnly;
        }
    }

    public DepartmentOfTheInterior DepartmentOfTheInterior
    {
        get
        {
            if (departmentOfTheInterior == null)
            {
                // Cached on first access; the empire must be available at that moment or the call
                // fails on a null Empire.
                departmentOfTheInterior = Empire.GetAgency<DepartmentOfTheInterior>();
            }
            return departmentOfTheInterior;
        }
    }

    public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeAttributes(serializer, versionProvider);
        // The GUID is written and read as its ulong form and cast back when reading.
        GUID = (GameEntityGUID)serializer.SerializeAttribute("GUID", (ulong)GUID);
        Orbit = serializer.SerializeAttribute("Orbit", Orbit);
    }

    public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeElements(serializer, versionProvider);
        serializer.SerializeElement("PopulationsByAffinity", PopulationsByAffinity, SerializationOption.DoNotStoreKeysAsAttribute);
        // Improvements are stored under the element name "StarSystemImprovement"; they are
        // re-parented only later in Load through InternalAddPlanetaryImprovement.
        planetImprovements = serializer.SerializeElement("PlanetImprovements", planetImprovements, "StarSystemImprovement");
        // A "ColonizedMoons" element may appear in stored data and is passed over without being
        // read.
        serializer.Skip("ColonizedMoons");
        colonizedResourceDeposits = serializer.SerializeElement("ColonizedResourceDeposits", colonizedResourceDeposits, "Deposit");
        uint versionNumber = versionProvider.GetVersionNumber();
        // Only data saved before version 1 of this class gets the raw-value patch.
        if (versionNumber < 1)
        {
            PatchSimulationValueDuplication();
        }
        // When reading, populations and deposits are re-attached as simulation children here,
        // whereas improvements wait for Load.
        if (serializer.Mode == Serializer.SerializationMode.Read)
        {
            foreach (KeyValuePair<StaticString, Population> item in PopulationsByAffinity)
            {
                AddChild(item.Value);
            }
            for (int i = 0; i < colonizedResourceDeposits.Count; i++)
            {
                AddChild(colonizedResourceDeposits[i]);
            }
        }
    }

    public event CollectionChangeEventHandler PlanetImprovementCollectionChange;

    /// <summary>
    /// Resets to zero any non-zero base value of the five raw planet yields (dust, food, industry,
    /// prestige, science) on this planet's own simulation object; other properties are left
    /// unchanged.
    /// </summary>
    private void PatchSimulationValueDuplication()
    {
        for (int i = 0; i < base.SimulationObject.Properties.Count; i++)
        {
            SimulationProperty simulationProperty = base.SimulationObject.Properties.Data[i];
            if (simulationProperty.BaseValue != 0f && (simulationProperty.Name == SimulationProperties.Planet.PlanetRawDust || simulationProperty.Name == SimulationProperties.Planet.PlanetRawFood || simulationProperty.Name == SimulationProperties.Planet.PlanetRawIndustry || simulationProperty.Name == SimulationProperties.Planet.PlanetRawPrestige || simulationProperty.Name == SimulationProperties.Planet.PlanetRawScience))
            {
                base.SimulationObject.SetPropertyBaseValue(simulationProperty.Name, 0f);
            }
        }
    }

    public ReadOnlyCollection<PlanetImprovement> PlanetImprovements
    {
        get
        {
            // Lazily creates the shared read-only view the first time it is asked for.
            return cachedPlanetImprovements ?? (cachedPlanetImprovements = planetImprovements.AsReadOnly());
        }
    }

    /// <summary>
    /// Definitions are required; an improvement without one is ignored and nothing else changes.
    /// </summary>
    public void AddPlanetImprovement(PlanetImprovement planetImprovement)
    {
        if (planetImprovement.PlanetImprovementDefinition == null)
        {
            return;
        }
        IGameEntityRepositoryService service = Services.GetService<IGameEntityRepositoryService>();
        // Every existing improvement is unregistered from the entity repository and removed,
        // walking backwards so removal does not shift indices still to be visited; the new one
        // then becomes the only entry.
        for (int i = planetImprovements.Count - 1; i >= 0; i--)
        {
            service.Unregister(planetImprovements[i]);
            RemovePlanetImprovement(planetImprovements[i]);
        }
        // Setting Context and adding the child happen before the list add and the change event, so
        // listeners see a fully attached improvement.
        InternalAddPlanetaryImprovement(planetImprovement);
        planetImprovements.Add(planetImprovement);
        OnPlanetImprovementCollectionChange(CollectionChangeAction.Add, planetImprovement);
    }

    /// <summary>
    /// Returns false and does nothing for an improvement this planet does not hold; otherwise the
    /// improvement is detached from the simulation tree and disposed.
    /// </summary>
    public bool RemovePlanetImprovement(PlanetImprovement planetImprovement)
    {
        if (planetImprovements.Remove(planetImprovement))
        {
            RemoveChild(planetImprovement);
            planetImprovement.Dispose();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shared by the add path and Load so that both new and deserialized improvements get this
    /// planet as context and simulation parent.
    /// </summary>
    private void InternalAddPlanetaryImprovement(PlanetImprovement planetImprovement)
    {
        planetImprovement.Context = this;
        AddChild(planetImprovement);
    }

    private void OnPlanetImprovementCollectionChange(CollectionChangeAction action, object element)
    {
        if (this.PlanetImprovementCollectionChange != null)
        {
            this.PlanetImprovementCollectionChange(this, new CollectionChangeEventArgs(action, element));
        }
    }

    public Dictionary<StaticString, Population> PopulationsByAffinity
    {
        get
        {
            return populationsByAffinity;
        }
    }

    public bool CanMovePopulation
    {
        get
        {
            if (ColonizedStarSystem != null)
            {
                return ColonizedStarSystem.CanMovePopulation;
            }
            return false;
        }
    }

    public int PopulationCount
    {
        get
        {
            // All population figures are read from simulation properties and rounded to the
            // nearest integer, not counted from the population objects.
            return Mathf.RoundToInt(GetPropertyValue(SimulationProperties.Planet.Population));
        }
    }

    public int MaxPopulation
    {
        get
        {
            return Mathf.RoundToInt(GetPropertyValue(SimulationProperties.Planet.MaximumPopulation));
        }
    }

    public int BaseMaxPopulation
    {
        get
        {
            return Mathf.RoundToInt(GetPropertyValue(SimulationProperties.Planet.BaseMaximumPopulation));
        }
    }

    public int MaxPopulationUnderOverPopulation
    {
        get
        {
            // Floors the product of the maximum and a percentage property, e.g. a maximum of 10
            // and a factor of 1.5 gives 15, and a factor of 1.25 gives 12.
            return Mathf.FloorToInt(MaxPopulation * GetPropertyValue(SimulationProperties.Planet.PopulationPercentForOverPopulation));
        }
    }

    public bool HasPopulation(StaticString affinity, int populationCount)
    {
        Population population;
        // An affinity with no entry counts as lacking the population, even when populationCount is
        // zero or negative.
        if (populationsByAffinity.TryGetValue(affinity, out population))
        {
            return population.Count >= populationCount;
        }
        return false;
    }

    /// <summary>
    /// Example: maximum 10 and current 7 leaves 3 free slots, so 3 fits and 4 does not.
    /// </summary>
    public bool CanWelcomePopulationCount(int populationCount)
    {
        int maxPopulation = MaxPopulation;
        int currentPopulation = PopulationCount;
        int freeSlots = maxPopulation - currentPopulation;
        return freeSlots >= populationCount;
    }

    /// <summary>
    /// Returns true when the whole incoming group fits; otherwise, if the planet has at most one
    /// affinity, it returns true only when the incoming affinity is not already present here, and
    /// with two or more affinities it returns true.
    /// </summary>
    public bool CanWelcomeSomeOfPopulation(TransitingPopulation incomingPopulation)
    {
        int maxPopulation = MaxPopulation;
        int currentPopulation = PopulationCount;
        int populationAfterMove = currentPopulation + incomingPopulation.Count;
        if (populationAfterMove <= maxPopulation)
        {
            return true;
        }
        if (PopulationsByAffinity.Count <= 1)
        {
            return !PopulationsByAffinity.ContainsKey(incomingPopulation.Affinity);
        }
        return true;
    }

    /// <summary>
    /// Returns how many could not be added. Example: maximum 10, current 7, adding 5 gives 3 free
    /// slots, so 3 are added and 2 are returned.
    /// </summary>
    public int AddPopulation(StaticString affinity, int populationToAddCount)
    {
        int maxPopulation = MaxPopulation;
        int currentPopulation = PopulationCount;
        int freeSlots = maxPopulation - currentPopulation;
        // A full or over-full planet adds nothing and returns the full request.
        if (freeSlots <= 0)
        {
            return populationToAddCount;
        }
        int result = populationToAddCount;
        PopulationPlanet populationPlanet = CreatePopulation(affinity);
        // If the affinity has no population definition, CreatePopulation yields null and the whole
        // request is returned unadded.
        if (populationPlanet != null)
        {
            if (populationToAddCount > freeSlots)
            {
                result = populationToAddCount - freeSlots;
                populationToAddCount = freeSlots;
            }
            else
            {
                result = 0;
            }
            populationPlanet.AddPopulation(populationToAddCount);
            // After the count changes, reserve levels are recomputed and the planet refreshed
            // before the empire-wide population of that affinity is refreshed, so the empire reads
            // the updated planet values.
            DepartmentOfTheInterior.ComputeColonizedPlanetReserveLevels(this);
            Refresh();
            PopulationEmpire populationEmpire = DepartmentOfTheInterior.GetPopulationByAffinity(affinity) as PopulationEmpire;
            if (populationEmpire != null)
            {
                populationEmpire.Refresh();
            }
        }
        return result;
    }

    /// <summary>
    /// Returns how many could not be removed. Example: 4 of the affinity present and 6 requested
    /// removes 4, returns 2, and destroys the now empty population.
    /// </summary>
    public int RemovePopulation(StaticString affinity, int populationToRemoveCount, bool ignoreUnmovable = false)
    {
        if (populationToRemoveCount == 0)
        {
            return 0;
        }
        int currentPopulation = PopulationCount;
        if (currentPopulation == 0)
        {
            // With no population at all nothing is removed and the full request comes back.
            return populationToRemoveCount;
        }
        Population populationByAffinity = GetPopulationByAffinity(affinity);
        int result = populationToRemoveCount;
        if (populationByAffinity != null && populationByAffinity is PopulationPlanet)
        {
            // Unmovable populations are kept unless ignoreUnmovable is set; this path logs an
            // error and returns 0 even though nothing was removed.
            if (populationByAffinity.PopulationDefinition != null && populationByAffinity.PopulationDefinition.IsUnmovable && !ignoreUnmovable)
            {
                Diagnostics.LogError("Population {0} is unmovable", populationByAffinity.PopulationDefinition.Name);
                return 0;
            }
            PopulationPlanet populationPlanet = populationByAffinity as PopulationPlanet;
            int count = populationPlanet.Count;
            if (populationToRemoveCount > count)
            {
                result = populationToRemoveCount - count;
                populationToRemoveCount = count;
            }
            else
            {
                result = 0;
            }
            populationPlanet.RemovePopulation(populationToRemoveCount);
            // Emptied populations are removed from the dictionary and disposed so they do not
            // linger with a zero count.
            if (populationPlanet.Count == 0)
            {
                DestroyPopulation(populationPlanet);
            }
            DepartmentOfTheInterior.ComputeColonizedPlanetReserveLevels(this);
            Refresh();
            PopulationEmpire populationEmpire = DepartmentOfTheInterior.GetPopulationByAffinity(affinity) as PopulationEmpire;
            if (populationEmpire != null)
            {
                populationEmpire.Refresh();
            }
        }
        return result;
    }

    /// <summary>
    /// Builds the outgoing groups to make room for incomingPopulationCount. Example: incoming 5 and
    /// a preferred affinity with 3 takes those 3 first, then up to 2 more from other movable
    /// affinities in dictionary order.
    /// </summary>
    public List<TransitingPopulation> GetSwappablePopulationList(StaticString incomingPopulationAffinity, int incomingPopulationCount, StaticString populationToSwapFirst)
    {
        List<TransitingPopulation> swappablePopulations = new List<TransitingPopulation>();
        int remainingCount = incomingPopulationCount;
        if (remainingCount == 0)
        {
            return swappablePopulations;
        }
        // The preferred affinity is used only if named, different from the incoming affinity, and
        // present on this planet.
        if (!string.IsNullOrEmpty(populationToSwapFirst) && incomingPopulationAffinity != populationToSwapFirst && PopulationsByAffinity.ContainsKey(populationToSwapFirst))
        {
            TransitingPopulation transitingPopulation = new TransitingPopulation(populationToSwapFirst, Math.Min(PopulationsByAffinity[populationToSwapFirst].Count, remainingCount));
            remainingCount -= transitingPopulation.Count;
            swappablePopulations.Add(transitingPopulation);
        }
        if (remainingCount > 0)
        {
            foreach (KeyValuePair<StaticString, Population> item in PopulationsByAffinity)
            {
                // The incoming affinity and the already-used preferred affinity are skipped, as
                // are unmovable populations; the list may total less than requested if not enough
                // movable population exists.
                if (item.Value.Affinity != incomingPopulationAffinity && item.Value.Affinity != populationToSwapFirst && !item.Value.PopulationDefinition.IsUnmovable)
                {
                    TransitingPopulation transitingPopulation = new TransitingPopulation(item.Value.Affinity, Math.Min(item.Value.Count, remainingCount));
                    remainingCount -= transitingPopulation.Count;
                    swappablePopulations.Add(transitingPopulation);
                    if (remainingCount == 0)
                    {
                        break;
                    }
                }
            }
        }
        return swappablePopulations;
    }

    /// <summary>
    /// Creates but does not store the population; the caller decides whether to add it to
    /// populationsByAffinity.
    /// </summary>
    public PopulationPlanet CreateNewPopulation(StaticString affinity, bool doBind = true)
    {
        IDatabase<PopulationDefinition> database = Databases.GetDatabase<PopulationDefinition>();
        PopulationDefinition value = null;
        if (database.TryGetValue(affinity, out value))
        {
            PopulationPlanet populationPlanet = new PopulationPlanet(this, value, doBind);
            // A population is flagged major when its affinity matches the empire faction's major
            // affinity; assimilation, guardian status and custom-affinity checks then run against
            // the same empire.
            populationPlanet.SetAsMajorPopulation(Empire.Faction.MajorPopulationAffinity != null && (StaticString)Empire.Faction.MajorPopulationAffinity.Affinity == populationPlanet.Affinity, Empire.Faction);
            populationPlanet.RefreshAssimilation(Empire);
            populationPlanet.CheckForGuardianStatus(Empire);
            populationPlanet.CheckForCustomAffinity();
            return populationPlanet;
        }
        // An affinity missing from the population database gives a warning and a null result.
        Diagnostics.LogWarning("The population based on the affinity '{0}' can not be created. The PopulationDefinitions.xml does not define a population linked to this affinity", affinity);
        return null;
    }

    /// <summary>
    /// Disposes every population and empties the dictionary without refreshing the planet or
    /// recomputing reserves.
    /// </summary>
    public void DestroyAllPopulations()
    {
        foreach (Population value in populationsByAffinity.Values)
        {
            value.Dispose();
        }
        populationsByAffinity.Clear();
    }

    public Population GetPopulationByAffinity(StaticString affinity)
    {
        Population value = null;
        populationsByAffinity.TryGetValue(affinity, out value);
        return value;
    }

    public int GetPopulationCountByAffinity(StaticString affinity)
    {
        Population value = null;
        if (populationsByAffinity.TryGetValue(affinity, out value))
        {
            return value.Count;
        }
        return 0;
    }

    public void RefreshPopulationsAspirations()
    {
        // The loop casts every entry to PopulationPlanet, so each stored population must be of
        // that type.
        foreach (PopulationPlanet value in populationsByAffinity.Values)
        {
            value.RefreshActiveAspirations();
        }
        // One planet refresh after all aspirations change, instead of one per population.
        Refresh();
    }

    public void RefreshPopulationMajority()
    {
        foreach (PopulationPlanet value in populationsByAffinity.Values)
        {
            value.SetAsMajorPopulation(Empire.Faction.MajorPopulationAffinity != null && (StaticString)Empire.Faction.MajorPopulationAffinity.Affinity == value.Affinity, Empire.Faction);
        }
    }

    public void RefreshPopulationAssimilation()
    {
        foreach (PopulationPlanet value in populationsByAffinity.Values)
        {
            value.RefreshAssimilation(Empire);
        }
    }

    public void DestroyPopulation(StaticString affinity)
    {
        Population populationByAffinity = GetPopulationByAffinity(affinity);
        if (populationByAffinity != null)
        {
            DestroyPopulation(populationByAffinity);
        }
    }

    /// <summary>
    /// Returns the existing population for the affinity or creates and stores a new one; reserve
    /// levels are recomputed in both cases.
    /// </summary>
    private PopulationPlanet CreatePopulation(StaticString affinity)
    {
        PopulationPlanet populationPlanet = null;
        if (!populationsByAffinity.ContainsKey(affinity))
        {
            populationPlanet = CreateNewPopulation(affinity);
            // The result of CreateNewPopulation is stored even when it is null.
            populationsByAffinity.Add(affinity, populationPlanet);
        }
        else
        {
            populationPlanet = (populationsByAffinity[affinity] as PopulationPlanet);
        }
        DepartmentOfTheInterior.ComputeColonizedPlanetReserveLevels(this);
        return populationPlanet;
    }

    /// <summary>
    /// Removes the affinity entry when present, then disposes the population in either case.
    /// </summary>
    private void DestroyPopulation(Population populationPlanet)
    {
        if (populationsByAffinity.ContainsKey(populationPlanet.Affinity))
        {
            populationsByAffinity.Remove(populationPlanet.Affinity);
        }
        populationPlanet.Dispose();
    }

    /// <summary>
    /// Turns the planet's Guardians property into real guardian population through the interior
    /// department, then lowers the property's base value by the same count so the guardians are not
    /// created twice.
    /// </summary>
    private void CheckForNewGuardianPopulation()
    {
        // The flag blocks nested calls while a check is in progress, and unbound planets are
        // skipped.
        if (isCheckingForNewGuardianPopulations || ColonizedStarSystem == null)
        {
            return;
        }
        isCheckingForNewGuardianPopulations = true;
        // Only colony systems create guardians; exploited systems and other states are skipped.
        if (ColonizedStarSystem.State != StarSystemState.Colony || ColonizedStarSystem is ExploitedStarSystem)
        {
            isCheckingForNewGuardianPopulations = false;
            return;
        }
        // The cast truncates, so a value of 2.7 counts as 2 and anything below 1 stops here.
        int guardianCount = (int)GetPropertyValue(SimulationProperties.Planet.Guardians);
        if (guardianCount <= 0)
        {
            isCheckingForNewGuardianPopulations = false;
            return;
        }
        if (!DepartmentOfTheInterior.TransferPopulationOnStarSystem(ColonizedStarSystem, GuardiansManager.GuardianAffinityName, guardianCount, this))
        {
            Game.LogWarning("Could not create a new Guardian on {0}", LocalizedName);
            isCheckingForNewGuardianPopulations = false;
            return;
        }
        float propertyBaseValue = SimulationObject.GetPropertyBaseValue(SimulationProperties.Planet.Guardians);
        // Subtracting from the base value, e.g. base 3 minus 3, is expected to bring the computed
        // Guardians value to zero after the refresh, which the assert checks.
        SetPropertyBaseValue(SimulationProperties.Planet.Guardians, propertyBaseValue - guardianCount);
        Refresh(true);
        Game.Assert(GetPropertyValue(SimulationProperties.Planet.Guardians) == 0f, "{0} guardians failed to be created on {1}", guardianCount, LocalizedName);
        IGuardiansService service = Services.GetService<IGuardiansService>();
        Game.AssertNotNull(service);
        // The global guardian tally is raised by the number just created.
        service.UpdateGlobalGuardianCount(guardianCount);
        isCheckingForNewGuardianPopulations = false;
    }

    private IEnumerable<Population> GetPopulations()
    {
        foreach (KeyValuePair<StaticString, Population> item in populationsByAffinity)
        {
            yield return item.Value;
        }
    }

    public static List<StaticString> PropagatedPlanetProperties
    {
        get
        {
            // Built once per process from the database and shared by all instances; only
            // planet-category definitions are kept.
            if (propagatedPlanetProperties == null)
            {
                propagatedPlanetProperties = new List<StaticString>();
                IDatabase<PropagatedPlanetPropertyDefinition> database = Databases.GetDatabase<PropagatedPlanetPropertyDefinition>();
                foreach (PropagatedPlanetPropertyDefinition item in database)
                {
                    if (item.Category == PropagatedSimulationElementDefinition.CategoryPlanet)
                    {
                        propagatedPlanetProperties.Add(item.Name);
                    }
                }
            }
            return propagatedPlanetProperties;
        }
    }

    public static List<StaticString> PropagatedPlanetDescriptors
    {
        get
        {
            if (propagatedPlanetDescriptors == null)
            {
                propagatedPlanetDescriptors = new List<StaticString>();
                IDatabase<PropagatedPlanetDescriptorDefinition> database = Databases.GetDatabase<PropagatedPlanetDescriptorDefinition>();
                foreach (PropagatedPlanetDescriptorDefinition item in database)
                {
                    if (item.Category == PropagatedSimulationElementDefinition.CategoryPlanet)
                    {
                        propagatedPlanetDescriptors.Add(item.Name);
                    }
                }
            }
            return propagatedPlanetDescriptors;
        }
    }

    /// <summary>
    /// Restores runtime links after deserialization: population bindings, improvement parents,
    /// deposit names and indices, ownership descriptors and the terraformation subscription.
    /// </summary>
    public void Load()
    {
        foreach (Population value in PopulationsByAffinity.Values)
        {
            value.Load(this);
            value.Bind(this);
        }
        for (int i = 0; i < planetImprovements.Count; i++)
        {
            InternalAddPlanetaryImprovement(planetImprovements[i]);
        }
        for (int depositIndex = 0; depositIndex < colonizedResourceDeposits.Count; depositIndex++)
        {
            StaticString name = colonizedResourceDeposits[depositIndex].Name;
            int index = colonizedResourceDeposits[depositIndex].Index;
            // Each deposit is compared against every later one; a duplicate name gets "BIS"
            // appended and a duplicate index is raised by one, e.g. two deposits at index 2 become
            // 2 and 3.
            for (int i = depositIndex + 1; i < colonizedResourceDeposits.Count; i++)
            {
                if (name == colonizedResourceDeposits[i].Name)
                {
                    Game.LogWarning("Found deposits with the same name on '{0}'. Renaming.", this);
                    colonizedResourceDeposits[i].Rename((string)name + "BIS");
                }
                if (index == colonizedResourceDeposits[i].Index)
                {
                    Game.LogWarning("Found deposits with the same index on '{0}'. Changing.", this);
                    colonizedResourceDeposits[i].Index++;
                }
            }
        }
        // Ownership descriptors are removed by type and then re-added from each deposit's
        // definition, leaving exactly one per deposit present.
        RemoveDescriptorByType(ResourceDepositDefinition.OwnershipDescriptorType);
        for (int i = 0; i < colonizedResourceDeposits.Count; i++)
        {
            colonizedResourceDeposits[i].Load(this);
            SimulationDescriptor ownershipDescriptor = colonizedResourceDeposits[i].Definition.DepositOwnershipDescriptor;
            AddDescriptor(ownershipDescriptor, false);
        }
        Refresh();
        // Release removes this handler.
        Planet.OnTerraformed += Planet_OnTerraformed;
    }

    /// <summary>
    /// Unbind runs first so the previous system loses this child and its state-change handler
    /// before the new one is attached.
    /// </summary>
    public void Bind(ColonizedStarSystem colonizedStarSystem, bool addAsChild = true)
    {
        Unbind();
        ColonizedStarSystem = colonizedStarSystem;
        // A lost system keeps the planet bound but does not register it as the Planet's colonized
        // planet.
        if (ColonizedStarSystem != null && ColonizedStarSystem.State != StarSystemState.Lost)
        {
            Planet.SetColonizedPlanet(this);
        }
        if (colonizedStarSystem != null)
        {
            if (addAsChild)
            {
                colonizedStarSystem.AddChild(this);
                colonizedStarSystem.Refresh();
            }
            colonizedStarSystem.OnStarSystemStateChanged += ColonizedStarSystem_OnStarSystemStateChanged;
            // Runs after the state-change handler is attached, so guardians can be created
            // immediately if the system is already a colony.
            CheckForNewGuardianPopulation();
        }
    }

    /// <summary>
    /// Unbinds the colonized planet from the binding structure without destroying the object.
    /// </summary>
    public void Unbind()
    {
        if (ColonizedStarSystem != null)
        {
            ColonizedStarSystem.OnStarSystemStateChanged -= ColonizedStarSystem_OnStarSystemStateChanged;
            // The refresh is skipped on a destroyed system so it is not updated after being torn
            // down.
            ColonizedStarSystem.RemoveChild(this);
            if (!ColonizedStarSystem.Destroyed)
            {
                ColonizedStarSystem.Refresh();
            }
        }
        ColonizedStarSystem = null;
    }

    /// <summary>
    /// Detaches the event handlers and clears the star system without removing this planet from the
    /// system's children.
    /// </summary>
    public void Release()
    {
        if (ColonizedStarSystem != null)
        {
            ColonizedStarSystem.OnStarSystemStateChanged -= ColonizedStarSystem_OnStarSystemStateChanged;
            if (referencePlanet != null)
            {
                Planet.OnTerraformed -= Planet_OnTerraformed;
            }
        }
        ColonizedStarSystem = null;
    }

    public void Colonize()
    {
        // The planet is registered as colonized even when the descriptor lookup below fails.
        Planet.SetColonizedPlanet(this);
        IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
        SimulationDescriptor value = null;
        if (!database.TryGetValue(ReadOnlyPlanetStatusColonized, out value))
        {
            Game.LogError("Could not retrieve SimulationDescriptor '{0}'", ReadOnlyPlanetStatusColonized);
        }
        else
        {
            // The colonized status descriptor goes on both this object and the Planet, which are
            // then refreshed along with the star system.
            AddDescriptor(value, false);
            Planet.AddDescriptor(value, false);
            Planet.Refresh();
            ColonizedStarSystem.Refresh();
        }
    }

    public void Decolonize()
    {
        // Only the planet that the Planet currently reports as colonized can undo the
        // colonization, so a stale instance cannot clear another's status.
        if (Planet.ColonizedPlanet != this)
        {
            return;
        }
        Planet.SetColonizedPlanet(null);
        RemoveDescriptorByName(ReadOnlyPlanetStatusColonized);
        Planet.RemoveDescriptorByName(ReadOnlyPlanetStatusColonized);
        Planet.Refresh();
        ColonizedStarSystem.Refresh();
    }

    /// <summary>
    /// Adds the descriptors to the first deposit with a matching index only; an unknown index adds
    /// nothing but still triggers the refresh below.
    /// </summary>
    public void AddDesriptorsOnColonizedResourceDeposit(int resourceDepositIndex, List<SimulationDescriptor> descriptors)
    {
        for (int i = 0; i < colonizedResourceDeposits.Count; i++)
        {
            if (colonizedResourceDeposits[i].Index == resourceDepositIndex)
            {
                for (int j = 0; j < descriptors.Count; j++)
                {
                    SimulationDescriptor descriptor = descriptors[j];
                    colonizedResourceDeposits[i].AddDescriptor(descriptor, false);
                }
                break;
            }
        }
        // Refreshing the empire covers this planet too; an unbound planet refreshes itself
        // instead.
        if (Empire != null)
        {
            Empire.Refresh();
        }
        else
        {
            Refresh();
        }
    }

    public void CreateColonizedResourceDeposits(Planet planet)
    {
        for (int i = 0; i < planet.ResourceDeposits.Count; i++)
        {
            // Deposits created here get no ownership descriptor; Load adds those for saved
            // planets, and CreateColonizedResourceDeposit can add one when asked.
            CreateColonizedResourceDeposit(planet.ResourceDeposits[i], false);
        }
    }

    public ColonizedResourceDeposit CreateColonizedResourceDeposit(ResourceDeposit referenceResourceDeposit, bool addDescriptor)
    {
        ColonizedResourceDeposit colonizedResourceDeposit = new ColonizedResourceDeposit(this, referenceResourceDeposit);
        colonizedResourceDeposits.Add(colonizedResourceDeposit);
        AddChild(colonizedResourceDeposit);
        if (addDescriptor)
        {
            SimulationDescriptor value = referenceResourceDeposit.Definition.DepositOwnershipDescriptor;
            AddDescriptor(value, false);
        }
        return colonizedResourceDeposit;
    }

    /// <summary>
    /// Matches by index and removes only the first match, together with its child link and
    /// ownership descriptor; the removed deposit is not disposed here.
    /// </summary>
    public void RemoveColonizedResourceDeposit(ResourceDeposit referenceResourceDeposit)
    {
        for (int i = 0; i < colonizedResourceDeposits.Count; i++)
        {
            ColonizedResourceDeposit colonizedResourceDeposit = ColonizedResourceDeposits[i];
            if (referenceResourceDeposit.Index == colonizedResourceDeposit.Index)
            {
                colonizedResourceDeposits.Remove(colonizedResourceDeposit);
                RemoveChild(colonizedResourceDeposit);
                SimulationDescriptor value = colonizedResourceDeposit.Definition.DepositOwnershipDescriptor;
                RemoveDescriptor(value);
                break;
            }
        }
    }

    /// <summary>
    /// Both overloads report no mapping override and return empty or null outputs.
    /// </summary>
    public bool TryResolve(out string mappingName)
    {
        mappingName = string.Empty;
        return false;
    }

    public bool TryResolve(out InterpreterContext context)
    {
        context = null;
        return false;
    }

    /// <summary>
    /// After setting the base value here, a propagated property is copied to the Planet as this
    /// planet's computed value rather than its base value, so modifiers applied here reach the
    /// Planet.
    /// </summary>
    public override void SetPropertyBaseValue(StaticString propertyName, float value)
    {
        base.SetPropertyBaseValue(propertyName, value);
        Game.Assert(PropagatedPlanetProperties != null);
        if (PropagatedPlanetProperties.Contains(propertyName))
        {
            SimulationObjectWrapper simulationObjectWrapper = this;
            SimulationObjectWrapper simulationObjectWrapper2 = Planet;
            // Both objects must have the property; otherwise only this planet's base value
            // changes.
            if (simulationObjectWrapper.HasProperty(propertyName) && simulationObjectWrapper2.HasProperty(propertyName))
            {
                // Refreshing first makes GetPropertyValue include the new base value before it is
                // copied.
                simulationObjectWrapper.Refresh();
                simulationObjectWrapper2.SetPropertyBaseValue(propertyName, simulationObjectWrapper.GetPropertyValue(propertyName));
                simulationObjectWrapper.Refresh();
                simulationObjectWrapper2.Refresh();
            }
        }
    }

    /// <summary>
    /// The four descriptor overrides apply the change here first and then repeat it on the Planet
    /// only for names in the propagated planet descriptor list.
    /// </summary>
    public override void SwapDescriptor(SimulationDescriptor descriptor)
    {
        base.SwapDescriptor(descriptor);
        Game.Assert(PropagatedPlanetDescriptors != null);
        if (PropagatedPlanetDescriptors.Contains(descriptor.Name))
        {
            Planet.SwapDescriptor(descriptor);
        }
    }

    public override void AddDescriptor(SimulationDescriptor descriptor, bool silent = false)
    {
        base.AddDescriptor(descriptor, silent);
        Game.Assert(PropagatedPlanetDescriptors != null);
        if (PropagatedPlanetDescriptors.Contains(descriptor.Name))
        {
            Planet.AddDescriptor(descriptor, silent);
        }
    }

    public override void RemoveDescriptor(SimulationDescriptor descriptor)
    {
        base.RemoveDescriptor(descriptor);
        Game.Assert(PropagatedPlanetDescriptors != null);
        if (PropagatedPlanetDescriptors.Contains(descriptor.Name))
        {
            Planet.RemoveDescriptor(descriptor);
        }
    }

    public override void RemoveDescriptorByName(StaticString descriptorName)
    {
        base.RemoveDescriptorByName(descriptorName);
        Game.Assert(PropagatedPlanetDescriptors != null);
        if (PropagatedPlanetDescriptors.Contains(descriptorName))
        {
            Planet.RemoveDescriptorByName(descriptorName);
        }
    }

    public override string ToString()
    {
        if (Empire != null)
        {
            // A bound planet reads, for example, as the empire's name followed by the orbit number
            // and the node.
            return Empire.ToString() + "'s colonized planet #" + Orbit + " on " + ColonizedStarSystem.Node.ToString();
        }
        return "ColonizedPlanet (not loaded)";
    }

    /// <summary>
    /// Every refresh of this planet also checks for pending guardians.
    /// </summary>
    protected override void OnRefreshed()
    {
        base.OnRefreshed();
        CheckForNewGuardianPopulation();
    }

    /// <summary>
    /// Improvements lose their context before disposal, populations and deposits are disposed and
    /// cleared, and the improvement list is cleared even on the finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                for (int i = 0; i < planetImprovements.Count; i++)
                {
                    planetImprovements[i].Context = null;
                    planetImprovements[i].Dispose();
                }
                // The loop casts every stored population to PopulationPlanet.
                foreach (PopulationPlanet value in populationsByAffinity.Values)
                {
                    value.Dispose();
                }
                populationsByAffinity.Clear();
                for (int j = 0; j < colonizedResourceDeposits.Count; j++)
                {
                    colonizedResourceDeposits[j].Dispose();
                }
                colonizedResourceDeposits.Clear();
            }
            planetImprovements.Clear();
            base.Dispose(disposing);
        }
    }

    private void BuildSimulationObject(Planet referencePlanet)
    {
        // The planet's simulation object is copied before the default class descriptor is added,
        // and the forced refresh computes values on the combined result.
        base.SimulationObject.Copy(referencePlanet.SimulationObject);
        IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
        Game.AssertNotNull(database);
        SimulationDescriptor value = database.GetValue(ReadOnlyDefaultClass);
        Game.AssertNotNull(value);
        AddDescriptor(value, false);
        Refresh(true);
    }

    private void Planet_OnTerraformed(object sender, PlanetTerraformationEventArgs e)
    {
        PlanetTerraformationDefinition planetTerraformationDefinition = e.PlanetTerraformationDefinition;
        // The terraformation definition is applied to this colonized planet, then the owning
        // empire is refreshed when there is one.
        planetTerraformationDefinition.Apply(this);
        if (Empire != null)
        {
            Empire.Refresh();
        }
    }

    private void ColonizedStarSystem_OnStarSystemStateChanged(object sender, StarSystemStateChangedEventArgs e)
    {
        // Only a change to the colony state triggers a guardian check; other state changes are
        // ignored.
        if (e.State == StarSystemState.Colony)
        {
            CheckForNewGuardianPopulation();
        }
    }
}
