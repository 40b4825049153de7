/*
 * A serializable, timed boost that adds one growth descriptor to an empire's population of a given
 * affinity. It holds the empire index, the population name and a remaining-turn counter.
 * Constructing it with arguments applies the effect at once, while the parameterless constructor
 * leaves everything at defaults for SerializeAttributes to fill. RemoveEffects takes the
 * descriptor off by name. RemainingTurns has a public setter, and nothing shown here changes it
 * after construction.
 */
using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Simulation;

public class PopulationBoost : ISerializable
{
    private static readonly StaticString DescriptorName = "PopulationGrowthScoreBoosted";

    /// <summary>
    /// Applying inside the constructor means creating a boost changes the simulation immediately.
    /// </summary>
    public PopulationBoost(int empireIndex, StaticString populationName, int turns)
    {
        this.EmpireIndex = empireIndex;
        this.PopulationName = populationName;
        this.RemainingTurns = turns;
        this.ApplyEffects();
    }

    protected PopulationBoost()
    {
    }

    /// <summary>
    /// Every failure logs instead of throwing: a missing department, a missing population or a
    /// missing descriptor each leave the empire unchanged. The empire is refreshed only when the
    /// descriptor was actually added.
    /// </summary>
    public void ApplyEffects()
    {
        IGameService service = Services.GetService<IGameService>();
        Game.AssertNotNull(service);
        Game game = service.Game as Game;
        Game.AssertNotNull(game);
        // Only the upper bound of EmpireIndex is checked here; a negative index fails at the array
        // access.
        Game.Assert(this.EmpireIndex < game.Empires.Length);
        Empire empire = game.Empires[this.EmpireIndex];
        DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
        if (agency == null)
        {
            Game.LogError("Tried to apply a PopulationBoost on an empire without a DepartmentOfTheInterior. This should not happen.", new object[0]);
        }
        else
        {
            Population population;
            if (!agency.PopulationsByAffinity.TryGetValue(this.PopulationName, out population))
            {
                Game.LogError("{0} does not have a population '{1}' on the empire", new object[] { empire, this.PopulationName });
            }
            else
            {
                SimulationDescriptor descriptor;
                IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>(false);
                Game.AssertNotNull(database);
                if (!database.TryGetValue(DescriptorName, out descriptor))
                {
                    Data.LogError("Could not retrieve SimulationDescriptor '{0}'", new object[] { DescriptorName });
                }
                else
                {
                    population.AddDescriptor(descriptor, false);
                    empire.Refresh(false);
                }
            }
        }
    }

    /// <summary>
    /// Unlike ApplyEffects, a missing department is asserted, not logged, and a missing population
    /// is skipped silently.
    /// </summary>
    public void RemoveEffects()
    {
        IGameService service = Services.GetService<IGameService>();
        Game.AssertNotNull(service);
        Game game = service.Game as Game;
        Game.AssertNotNull(game);
        Game.Assert(this.EmpireIndex < game.Empires.Length);
        Empire empire = game.Empires[this.EmpireIndex];
        DepartmentOfTheInterior agency = empire.GetAgency<DepartmentOfTheInterior>();
        Game.AssertNotNull(agency);
        Population population;
        if (agency.PopulationsByAffinity.TryGetValue(this.PopulationName, out population))
        {
            population.RemoveDescriptorByName(DescriptorName);
            empire.Refresh(false);
        }
    }

    public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
    {
        // The same calls both write and read the values, so these attribute names must stay
        // unchanged for saved games to load.
        this.EmpireIndex = serializer.SerializeAttribute<int>("EmpireIndex", this.EmpireIndex);
        this.RemainingTurns = serializer.SerializeAttribute<int>("RemainingTurns", this.RemainingTurns);
        this.PopulationName = serializer.SerializeAttribute<StaticString>("PopulationName", this.PopulationName);
    }

    public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
    {
    }

    public int RemainingTurns { get; set; }

    public int EmpireIndex { get; private set; }

    public StaticString PopulationName { get; private set; }
}
