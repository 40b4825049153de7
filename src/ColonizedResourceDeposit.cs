using Amplitude;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A resource deposit that a colonized planet exploits: a child of the planet in the simulation,
/// named after its definition, at the deposit's index.
/// </summary>
public class ColonizedResourceDeposit : SimulationObjectWrapper {
	public ColonizedResourceDeposit(ColonizedPlanet colonizedPlanet, ResourceDeposit referenceResourceDeposit) : base(referenceResourceDeposit.Definition.Name) {
		this.Name = referenceResourceDeposit.Definition.Name;
		this.Index = referenceResourceDeposit.Index;
		this.Definition = referenceResourceDeposit.Definition;
		this.ColonizedPlanet = colonizedPlanet;
	}

	protected ColonizedResourceDeposit() {
	}

	public StaticString Name { get; private set; }

	public int Index { get; set; }

	public ResourceDepositDefinition Definition { get; private set; }

	public ColonizedPlanet ColonizedPlanet { get; private set; }

	public void Rename(StaticString name) {
		this.Name = name;
	}

	/// <summary>Finds its definition and planet again after it was read from a save.</summary>
	public void Load(ColonizedPlanet colonizedPlanet) {
		this.ColonizedPlanet = colonizedPlanet;
		this.Definition = Databases.GetDatabase<ResourceDepositDefinition>().GetValue(this.DefinitionName);
	}

	public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		base.SerializeAttributes(serializer, versionProvider);
		this.Name = serializer.SerializeAttribute<StaticString>("Name", this.Name);
		this.Index = serializer.SerializeAttribute<int>("Index", this.Index);
		this.DefinitionName = serializer.SerializeAttribute<StaticString>("Definition", this.Definition != null ? this.Definition.Name : this.DefinitionName);
	}

	private StaticString DefinitionName { get; set; }
}
