// Stand-in for the framework's SimulationObject: keeps named property values.
using System.Collections.Generic;

namespace Amplitude.Unity.Simulation {
	public class SimulationObject {
		private readonly Dictionary<StaticString, float> properties = new Dictionary<StaticString, float>();

		public SimulationObject(StaticString name) {
			this.Name = name;
		}

		public StaticString Name { get; private set; }

		public float GetPropertyValue(StaticString name) {
			float value;
			this.properties.TryGetValue(name, out value);
			return value;
		}

		public void SetPropertyBaseValue(StaticString name, float value) {
			this.properties[name] = value;
		}
	}
}
