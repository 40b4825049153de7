// Stand-in for the GUI framework's rename window: a modal window in which the player types a new
// name, of at most its number of characters. The one who asked checks each name typed; a refused
// name shows why and cannot be validated; a validated name is handed to the one who asked.
using Amplitude.Unity.Framework;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class RenameModalWindow : GuiModalWindow {
		public AgePrimitiveLabel DescriptionLabel;
		public AgePrimitiveLabel InputLabel;
		public AgePrimitiveLabel FailureLabel;
		public AgeControlButton ValidateButton;
		private string previousName;
		private int maxChars;
		private RenameInputChanged inputChanged;
		private RenameInputValidated inputValidated;

		public delegate bool RenameInputChanged(string previousName, string newName, ref string failureDescription);

		public delegate void RenameInputValidated(string newName);

		/// <summary>The player types a name in place of the one shown: it is checked at once.</summary>
		public void Type(string name) {
			this.InputLabel.Text = name.Length > this.maxChars ? name.Substring(0, this.maxChars) : name;
			string failureDescription = null;
			this.ValidateButton.Enable = this.inputChanged(this.previousName, this.InputLabel.Text, ref failureDescription);
			this.FailureLabel.Text = failureDescription;
		}

		internal void Bind(string description, string currentName, int maxChars, RenameInputChanged inputChanged, RenameInputValidated inputValidated) {
			this.DescriptionLabel.Text = description;
			this.previousName = currentName;
			this.maxChars = maxChars;
			this.inputChanged = inputChanged;
			this.inputValidated = inputValidated;
			this.Type(currentName);
		}

		private void OnValidateCb(GameObject obj) {
			Services.GetService<IGuiService>().HideWindow(this, false);
			this.inputValidated(this.InputLabel.Text);
		}
	}
}
