/*
 * Resolves its descriptor names through the descriptor database each time Descriptors is read, and
 * skips names that do not resolve. Applying the effect adds those descriptors to every
 * simulation-object target, and removing it takes them off again. Each target is refreshed once,
 * after all of its descriptors have changed.
 */
using System.Linq;
using System.Xml.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;

/// <summary>
/// A quest effect that adds descriptors to its targets while it lasts.
/// </summary>
public class QuestEffectAddDescriptorsDefinition : QuestEffectDefinition {
	[XmlElement("Descriptor")]
	public string[] DescriptorNames { get; set; }

	[XmlIgnore]
	public SimulationDescriptor[] Descriptors {
		get {
			IDatabase<SimulationDescriptor> database = Databases.GetDatabase<SimulationDescriptor>();
			// A null name array gives no descriptors rather than failing.
			return (this.DescriptorNames ?? new string[0]).Select(name => database.GetValue(name)).Where(descriptor => descriptor != null).ToArray();
		}
	}

	/// <summary>Whether a modifier of its descriptors reaches populations, by their classes.</summary>
	public bool AffectsPopulation() {
		// Matches modifier paths by text prefix, so any path starting with ClassPopulation counts,
		// including PopulationPlanet's ClassPopulationPlanet.
		return this.Descriptors.Any(descriptor => descriptor.SimulationModifierDescriptors != null && descriptor.SimulationModifierDescriptors.Any(modifier => modifier.Path.ToString().StartsWith("ClassPopulation")));
	}

	public override void ApplyEffect(QuestEffectContext context) {
		// Targets that are not a SimulationObjectWrapper are skipped.
		foreach (SimulationObjectWrapper target in context.GetTargets().OfType<SimulationObjectWrapper>()) {
			foreach (SimulationDescriptor descriptor in this.Descriptors) {
				target.AddDescriptor(descriptor, false);
			}
			target.Refresh(false);
		}
	}

	public override void RemoveEffect(QuestEffectContext context) {
		foreach (SimulationObjectWrapper target in context.GetTargets().OfType<SimulationObjectWrapper>()) {
			foreach (SimulationDescriptor descriptor in this.Descriptors) {
				target.RemoveDescriptor(descriptor);
			}
			target.Refresh(false);
		}
	}
}
