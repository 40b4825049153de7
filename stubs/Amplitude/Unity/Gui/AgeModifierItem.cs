// Stand-in for the GUI framework's AgeModifierItem: one animation of a modifier set, of a property
// of a control, with its delay and duration in seconds, its start and end values and its time.
// Nothing is drawn, so it plays to its end (or, reversed, back to its start) at once, unless paused.
namespace Amplitude.Unity.Gui {
	public class AgeModifierItem {
		private readonly float[] values = new float[2];

		public string ComponentName { get; set; }

		public string PropertyName { get; set; }

		public float StartDelay { get; set; }

		public float Duration { get; set; }

		public float CurrentTime { get; set; }

		public bool Paused { get; private set; }

		public void SetValue(int index, float value) {
			this.values[index] = value;
		}

		public void StartAnimation() {
			this.Paused = false;
			this.CurrentTime = this.Duration;
		}

		public void StartAnimationReverse() {
			this.Paused = false;
			this.CurrentTime = 0f;
		}

		public void PauseAnimation() {
			this.Paused = true;
		}

		public void Reset(bool applyValues) {
			this.CurrentTime = 0f;
		}
	}
}
