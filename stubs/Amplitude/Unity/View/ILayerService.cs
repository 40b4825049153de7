// Stand-in for the framework's ILayerService: the layer that the galaxy view displays, and its
// changes.
using System;

namespace Amplitude.Unity.View {
	public interface ILayerService {
		event EventHandler<LayerDescriptorChangedEventArgs> LayerDescriptorChanged;

		LayerDescriptor LayerDescriptorCurrent { get; }
	}
}
