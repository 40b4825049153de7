// Stand-in for the framework's SimulationEffectParser: turns the modifiers of a descriptor, or of
// several, into effect descriptions for the GUI.
using System.Collections.Generic;
using System.Globalization;
using Amplitude.Unity.Gui.SimulationEffect;

namespace Amplitude.Unity.Simulation {
	public class SimulationEffectParser {
		public void ParseSimulationDescriptors(IEnumerable<SimulationDescriptor> descriptors, ref List<EffectDescription> effectDescriptions, StaticString simulationClass, SimulationContext context, List<OrPathParser.ModifierPathEvaluation> pathEvaluations, bool describePath, bool isPercent, int turns, float multiplier) {
			foreach (SimulationDescriptor descriptor in descriptors) {
				this.ParseSimulationDescriptor(descriptor, ref effectDescriptions, simulationClass, null, false, null, describePath, isPercent, turns, multiplier);
			}
		}

		public void ParseSimulationDescriptor(SimulationDescriptor descriptor, ref List<EffectDescription> effectDescriptions, StaticString simulationClass, Tags tags, bool hideNegative, SimulationObject context, bool describePath, bool isPercent, int turns, float multiplier) {
			if (descriptor.SimulationModifierDescriptors == null) {
				return;
			}
			foreach (SimulationModifierDescriptor modifier in descriptor.SimulationModifierDescriptors) {
				float value;
				float.TryParse(modifier.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
				effectDescriptions.Add(new EffectDescription {
					Property = modifier.TargetProperty,
					Operation = modifier.Operation.ToString(),
					Value = value * multiplier,
					From = descriptor.Name,
					Where = describePath ? modifier.Path.ToString() : (string)simulationClass,
					Turns = turns,
				});
			}
		}
	}
}
