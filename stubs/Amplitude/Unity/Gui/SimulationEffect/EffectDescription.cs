// Stand-in for the framework's EffectDescription: one modifier of a descriptor as the GUI tells of
// it: the property, the operation and value, where it comes from, where and on what it applies,
// and for how many turns.
namespace Amplitude.Unity.Gui.SimulationEffect {
	public class EffectDescription {
		public string Property { get; set; }

		public string Operation { get; set; }

		public float Value { get; set; }

		public string From { get; set; }

		public string On { get; set; }

		public string Where { get; set; }

		public int Turns { get; set; }

		public override string ToString() {
			return string.Format("{0} {1} {2}{3}{4}", this.Property, this.Operation, this.Value, string.IsNullOrEmpty(this.On) ? string.Empty : " on " + this.On, this.Turns > 0 ? " (" + this.Turns + " turns)" : string.Empty);
		}
	}
}
