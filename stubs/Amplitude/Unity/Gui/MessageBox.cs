// Stand-in for the GUI framework's message box: a modal window that asks the player a question,
// with its title, and hands the player's answer (the click on its OK or cancel button, or its
// closing) to its handler.
using Amplitude.Unity.Framework;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class MessageBox : GuiModalWindow {
		public AgePrimitiveLabel Title;

		public AgePrimitiveLabel Message;

		public AgeControlButton OkButton;

		public AgeControlButton CancelButton;

		private MessageBoxResultEventArgs.EventHandler handler;

		internal void Bind(string message, string title, string okText, string cancelText, MessageBoxResultEventArgs.EventHandler handler) {
			this.Message.Text = message;
			this.Title.Text = title;
			this.OkButton.AgeTransform.AgeTooltip.Content = okText;
			this.CancelButton.AgeTransform.AgeTooltip.Content = cancelText;
			this.handler = handler;
		}

		protected override void OnEndHide() {
			this.Answer(MessageBoxResult.Cancel);
		}

		private void OnOkCb(GameObject obj) {
			this.Answer(MessageBoxResult.Ok);
			Services.GetService<IGuiService>().HideWindow(this, false);
		}

		private void OnCancelCb(GameObject obj) {
			Services.GetService<IGuiService>().HideWindow(this, false);
		}

		/// <summary>The handler gets the player's first answer alone.</summary>
		private void Answer(MessageBoxResult result) {
			MessageBoxResultEventArgs.EventHandler answered = this.handler;
			this.handler = null;
			if (answered != null) {
				answered(this, new MessageBoxResultEventArgs(result));
			}
		}
	}
}
