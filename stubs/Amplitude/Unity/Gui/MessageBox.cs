// Stand-in for the GUI framework's message box: a modal window that asks the player a question,
// and tells the one who asked the player's answer, Ok or Cancel, as it closes.
using Amplitude.Unity.Framework;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class MessageBox : GuiModalWindow {
		public AgePrimitiveLabel TitleLabel;
		public AgePrimitiveLabel MessageLabel;
		public AgePrimitiveLabel OkLabel;
		public AgePrimitiveLabel CancelLabel;
		public AgeControlButton OkButton;
		public AgeControlButton CancelButton;
		private MessageBoxResultEventArgs.EventHandler handler;

		internal void Bind(string message, MessageBoxResultEventArgs.EventHandler handler, string title, string okTitle, string cancelTitle) {
			this.MessageLabel.Text = message;
			this.handler = handler;
			this.TitleLabel.Text = title;
			this.OkLabel.Text = okTitle;
			this.CancelLabel.Text = cancelTitle;
		}

		private void OnOkCb(GameObject obj) {
			this.Answer(MessageBoxResult.Ok);
		}

		private void OnCancelCb(GameObject obj) {
			this.Answer(MessageBoxResult.Cancel);
		}

		private void Answer(MessageBoxResult result) {
			Services.GetService<IGuiService>().HideWindow(this, false);
			if (this.handler != null) {
				this.handler(this, new MessageBoxResultEventArgs(result));
			}
		}
	}
}
