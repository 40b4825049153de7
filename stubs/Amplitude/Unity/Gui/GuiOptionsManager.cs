// Stand-in for the GUI framework's options service: the GUI's options are the player's settings in
// the application's registry, at the paths of GuiManager.Registers (the real-time clock is off,
// and in 24 hours, unless set); each frame it tells of an option whose setting changed.
using System;
using System.Collections;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Gui {
	public class GuiOptionsManager : Manager, IGuiOptionsService {
		private bool displayRealTimeClock;
		private string realTimeClockFormat;

		public event EventHandler<OptionChangedEventArgs> OptionChanged;

		public bool DisplayRealTimeClock {
			get { return Framework.Application.Registry.GetValue(GuiManager.Registers.DisplayRealTimeClock, false); }
		}

		public string RealTimeClockFormat {
			get { return Framework.Application.Registry.GetValue(GuiManager.Registers.RealTimeClockFormat, "24h"); }
		}

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			this.displayRealTimeClock = this.DisplayRealTimeClock;
			this.realTimeClockFormat = this.RealTimeClockFormat;
			Services.AddService<IGuiOptionsService>(this);
		}

		protected void Update() {
			if (this.displayRealTimeClock != this.DisplayRealTimeClock) {
				this.displayRealTimeClock = this.DisplayRealTimeClock;
				this.OnOptionChanged(GuiManager.Registers.DisplayRealTimeClock);
			}
			if (this.realTimeClockFormat != this.RealTimeClockFormat) {
				this.realTimeClockFormat = this.RealTimeClockFormat;
				this.OnOptionChanged(GuiManager.Registers.RealTimeClockFormat);
			}
		}

		protected override void Releasing() {
			Services.RemoveService<IGuiOptionsService>();
			base.Releasing();
		}

		private void OnOptionChanged(StaticString optionRegistryPath) {
			if (this.OptionChanged != null) {
				this.OptionChanged(this, new OptionChangedEventArgs(optionRegistryPath));
			}
		}
	}
}
