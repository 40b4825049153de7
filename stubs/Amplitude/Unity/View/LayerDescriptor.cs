// Stand-in for the framework's LayerDescriptor: a layer that the galaxy view displays, by its name.
namespace Amplitude.Unity.View {
	public class LayerDescriptor {
		public LayerDescriptor(StaticString name) {
			this.Name = name;
		}

		public StaticString Name { get; private set; }
	}
}
