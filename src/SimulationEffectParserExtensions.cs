using System.Collections.Generic;
using Amplitude.Unity.Gui.SimulationEffect;
using Amplitude.Unity.Simulation;

/// <summary>
/// What the framework's effect parser does with the game's wrappers: the effects of the
/// descriptors that a wrapper lists.
/// </summary>
public static class SimulationEffectParserExtensions {
	public static void ParseDescriptorEffectProvider(this SimulationEffectParser parser, IDescriptorEffectProvider provider, ref List<EffectDescription> effectDescriptions, SimulationContext context, bool describePath, bool isPercent) {
		parser.ParseSimulationDescriptors(provider.GetDescriptors(), ref effectDescriptions, null, context, null, describePath, isPercent, 0, 1f);
	}
}
