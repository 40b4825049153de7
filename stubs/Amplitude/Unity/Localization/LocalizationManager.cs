// Stand-in for the framework's localization manager: there are no localization tables, so the GUI
// writes in the invariant culture.
using System.Collections;
using System.Globalization;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Localization {
	public class LocalizationManager : Manager, ILocalizationService {
		public CultureInfo CultureInfo {
			get { return CultureInfo.InvariantCulture; }
		}

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<ILocalizationService>(this);
		}

		protected override void Releasing() {
			Services.RemoveService<ILocalizationService>();
			base.Releasing();
		}
	}
}
