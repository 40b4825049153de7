// Stand-in for the framework's SingleSimulationModifierDescriptor: a modifier of one property by
// one value, as each Modifier element of a descriptor is.
using System.Globalization;

namespace Amplitude.Unity.Simulation.SimulationModifierDescriptors {
	public class SingleSimulationModifierDescriptor : SimulationModifierDescriptor {
		public StaticString TargetPropertyName {
			get { return this.TargetProperty; }
		}

		/// <summary>The value, when it is a number; a property's value ($(Name)) counts as 0.</summary>
		public float ValueAsFloat {
			get {
				float value;
				float.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
				return value;
			}
		}
	}
}
