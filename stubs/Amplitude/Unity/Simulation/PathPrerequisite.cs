// Stand-in for the framework's PathPrerequisite: a condition read from a datatable as the text of its
// element, a path of steps separated by '/': ".." goes to the parent, any other step is a tag that
// the object reached must hold. It holds on a simulation object when each step does.
using System.Xml.Serialization;

namespace Amplitude.Unity.Simulation {
	public class PathPrerequisite {
		[XmlText]
		public string Path { get; set; }

		public bool Check(SimulationObject simulationObject) {
			foreach (string step in this.Path.Split('/')) {
				if (step == "..") {
					simulationObject = simulationObject.Parent;
				} else if (!simulationObject.Tags.Contains(step)) {
					return false;
				}
				if (simulationObject == null) {
					return false;
				}
			}
			return true;
		}
	}
}
