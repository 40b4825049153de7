using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// What the GUI tells of an ability that an empire has toward another: the effects of the
/// descriptor named after the ability, if any, such as a faction pact's between allies.
/// </summary>
public class GuiDiplomaticAbility : IDescriptorEffectProvider {
	public static readonly StaticString FactionPactAbilityName = "FactionPact";

	private readonly DiplomaticAbility diplomaticAbility;

	public GuiDiplomaticAbility(DiplomaticAbility diplomaticAbility, Empire empire, Empire otherEmpire) {
		this.diplomaticAbility = diplomaticAbility;
	}

	public IEnumerable<SimulationDescriptor> GetDescriptors() {
		SimulationDescriptor descriptor = Databases.GetDatabase<SimulationDescriptor>().GetValue(this.diplomaticAbility.Definition.Name);
		return descriptor != null ? new[] { descriptor } : new SimulationDescriptor[0];
	}
}
