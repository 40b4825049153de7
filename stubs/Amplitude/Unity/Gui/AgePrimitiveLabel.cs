// Stand-in for the GUI framework's AgePrimitiveLabel: a text. Its lines are those of the text up to
// the line and character that a typewriter has reached (-1 for all).
using System.Linq;

namespace Amplitude.Unity.Gui {
	public class AgePrimitiveLabel : AgePrimitive {
		public string Text { get; set; }

		public int CurrentLine { get; set; } = -1;

		public int CurrentCharInLine { get; set; } = -1;

		public string[] TextLines { get; private set; } = new string[0];

		public void ComputeText() {
			string[] lines = (this.Text ?? string.Empty).Split('\n');
			if (this.CurrentLine >= 0) {
				lines = lines.Take(this.CurrentLine + 1).ToArray();
				if (this.CurrentCharInLine >= 0 && lines.Length > 0) {
					string last = lines[lines.Length - 1];
					lines[lines.Length - 1] = last.Substring(0, System.Math.Min(last.Length, this.CurrentCharInLine));
				}
			}
			this.TextLines = lines;
		}
	}
}
