using System.Collections.Generic;
using Amplitude.Unity.Simulation;

/// <summary>
/// A node of the galaxy that is no star system, of its special node definition; a colony may
/// influence it. The battles fought there take its effects.
/// </summary>
public class SpecialNode : GameNode {
	public SpecialNode(SpecialNodeDefinition specialNodeDefinition) {
		this.SpecialNodeDefinition = specialNodeDefinition;
	}

	public SpecialNodeDefinition SpecialNodeDefinition { get; private set; }

	public ColonizedStarSystem SystemWhichInfluences { get; set; }

	public IEnumerable<SimulationDescriptor> GetEncounterGlobalEffectDescriptors() {
		return this.SpecialNodeDefinition.GetDescriptors();
	}

	public override string ToString() {
		return this.SpecialNodeDefinition.Name;
	}
}
