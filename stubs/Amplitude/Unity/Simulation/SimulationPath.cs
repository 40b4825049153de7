// Stand-in for the framework's SimulationPath: where a modifier leads from the object that holds
// it. An empty path leads to the holder itself, ".." to its parent, and a tag (a descriptor name,
// such as a class) to every descendant that holds that tag.
namespace Amplitude.Unity.Simulation {
	public class SimulationPath {
		private readonly string path;

		public SimulationPath(string path) {
			this.path = path ?? string.Empty;
		}

		public bool IsDestinationValid(SimulationObject source, SimulationObject destination) {
			if (this.path.Length == 0) {
				return destination == source;
			}
			if (this.path == "..") {
				return destination == source.Parent;
			}
			for (SimulationObject ancestor = destination.Parent; ancestor != null; ancestor = ancestor.Parent) {
				if (ancestor == source) {
					return destination.Tags.Contains(this.path);
				}
			}
			return false;
		}

		public override string ToString() {
			return this.path;
		}
	}
}
