// Stand-in for the framework's SimulationModifierDescriptor: an operation on one property, with a
// value that is a number or, written $(Name), a property of the object that holds the descriptor,
// and the path to the objects that it changes.
using System.Globalization;
using System.Xml.Serialization;

namespace Amplitude.Unity.Simulation {
	public class SimulationModifierDescriptor {
		private SimulationPath path;

		public enum ModifierOperation {
			Addition,
			Subtraction,
			Multiplication,
			Force,
		}

		[XmlAttribute("Property")]
		public string XmlSerializableTargetProperty {
			get { return this.TargetProperty; }
			set { this.TargetProperty = value; }
		}

		[XmlIgnore]
		public StaticString TargetProperty { get; set; }

		[XmlAttribute("Operation")]
		public ModifierOperation Operation { get; set; }

		[XmlAttribute("Value")]
		public string Value { get; set; }

		[XmlAttribute("Path")]
		public string XmlSerializablePath { get; set; }

		[XmlIgnore]
		public SimulationPath Path {
			get { return this.path ?? (this.path = new SimulationPath(this.XmlSerializablePath)); }
		}

		public float GetValue(SimulationObject holder) {
			if (this.Value.StartsWith("$(") && this.Value.EndsWith(")")) {
				return holder.GetPropertyValue(this.Value.Substring(2, this.Value.Length - 3));
			}
			return float.Parse(this.Value, CultureInfo.InvariantCulture);
		}
	}
}
