// Stand-in for the framework's layer manager: the galaxy view is not drawn and the player has no
// keys to switch its layers, so it displays its default layer, which never changes.
using System;
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.View {
	public class LayerManager : Manager, ILayerService {
		public event EventHandler<LayerDescriptorChangedEventArgs> LayerDescriptorChanged;

		public LayerDescriptor LayerDescriptorCurrent { get; private set; } = new LayerDescriptor("Default");

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<ILayerService>(this);
		}

		protected override void Releasing() {
			Services.RemoveService<ILayerService>();
			base.Releasing();
		}
	}
}
