// Stand-in for the GUI framework's AgeModifierTypewriter: types the text of the label on its game
// object. Nothing is drawn, so the whole text shows at once once it has started or been reset to
// its end.
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class AgeModifierTypewriter : MonoBehaviour {
		public float StartDelay { get; set; }

		public AgePrimitiveLabel ControlLabel {
			get { return this.GetComponent<AgePrimitiveLabel>(); }
		}

		public void SetupModifier(string text, int startLine, float charactersPerSecond) {
			this.ControlLabel.Text = text;
			this.ControlLabel.CurrentLine = startLine;
			this.ControlLabel.CurrentCharInLine = 0;
		}

		public void StartAnimation() {
			this.ResetToEnd();
		}

		public void ResetToEnd() {
			this.ControlLabel.CurrentLine = -1;
			this.ControlLabel.CurrentCharInLine = -1;
		}

		public void ResetToEndAndUpdate() {
			this.ResetToEnd();
			this.ControlLabel.ComputeText();
		}
	}
}
