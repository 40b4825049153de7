// Stand-in for the framework's runtime manager: no mods are loaded here, so the runtime runs the
// game's own module alone.
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Runtime {
	public class RuntimeManager : Manager, IRuntimeService {
		public Runtime Runtime { get; private set; }

		public string VanillaModuleName {
			get { return "Vanilla"; }
		}

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			this.Runtime = new Runtime(new RuntimeModuleConfiguration[] { new RuntimeModuleConfiguration(this.VanillaModuleName) });
			Services.AddService<IRuntimeService>(this);
		}

		protected override void Releasing() {
			Services.RemoveService<IRuntimeService>();
			base.Releasing();
		}
	}
}
