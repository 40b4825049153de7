// Stand-in for the GUI framework's RenameModalWindow: asks the player for a new name, in a field
// that takes a number of characters at most and begins with the previous name. As the player types,
// its caller accepts the name or tells why not, which shows, and only an accepted name may be
// validated (the click on its OK button), which hands it to the caller.
using Amplitude.Unity.Framework;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class RenameModalWindow : GuiModalWindow {
		public AgePrimitiveLabel Description;

		public AgePrimitiveLabel Failure;

		public AgeControlButton OkButton;

		private string previousName;
		private int maxChars;
		private RenameInputChanged inputChanged;
		private RenameInputValidated inputValidated;

		public delegate bool RenameInputChanged(string previousName, string newName, ref string failureDescription);

		public delegate void RenameInputValidated(string newName);

		public string Text { get; private set; }

		internal void Bind(string description, string previousName, int maxChars, RenameInputChanged inputChanged, RenameInputValidated inputValidated) {
			this.Description.Text = description;
			this.previousName = previousName;
			this.maxChars = maxChars;
			this.inputChanged = inputChanged;
			this.inputValidated = inputValidated;
			this.Type(previousName);
		}

		/// <summary>The player types the text of the field.</summary>
		public void Type(string text) {
			this.Text = text.Length > this.maxChars ? text.Substring(0, this.maxChars) : text;
			string failureDescription = null;
			this.OkButton.Enable = this.inputChanged(this.previousName, this.Text, ref failureDescription);
			this.Failure.Text = this.OkButton.Enable ? null : failureDescription;
		}

		private void OnOkCb(GameObject obj) {
			Services.GetService<IGuiService>().HideWindow(this, false);
			this.inputValidated(this.Text);
		}
	}
}
