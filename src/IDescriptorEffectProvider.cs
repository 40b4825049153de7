using System.Collections.Generic;
using Amplitude.Unity.Simulation;

/// <summary>
/// A wrapper that lists the descriptors whose effects the GUI tells of.
/// </summary>
public interface IDescriptorEffectProvider {
	IEnumerable<SimulationDescriptor> GetDescriptors();
}
