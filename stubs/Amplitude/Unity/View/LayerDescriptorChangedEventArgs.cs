// Stand-in for the framework's LayerDescriptorChangedEventArgs: the layer that the view goes to.
using System;

namespace Amplitude.Unity.View {
	public class LayerDescriptorChangedEventArgs : EventArgs {
		public LayerDescriptorChangedEventArgs(LayerDescriptor targetLayerDescriptor) {
			this.TargetLayerDescriptor = targetLayerDescriptor;
		}

		public LayerDescriptor TargetLayerDescriptor { get; private set; }
	}
}
