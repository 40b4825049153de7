// Stand-in for the GUI framework's message box: a modal window that shows a title, a message and
// its two buttons' labels, and answers its handler with the button that the player activates.
namespace Amplitude.Unity.Gui {
	public class MessageBox : GuiModalWindow {
		public AgePrimitiveLabel TitleLabel;
		public AgePrimitiveLabel MessageLabel;
		public AgeControlButton OkButton;
		public AgePrimitiveLabel OkLabel;
		public AgeControlButton CancelButton;
		public AgePrimitiveLabel CancelLabel;
		private MessageBoxResultEventArgs.EventHandler handler;

		internal void Bind(string title, string message, string okLabel, string cancelLabel, MessageBoxResultEventArgs.EventHandler handler) {
			this.TitleLabel.Text = title;
			this.MessageLabel.Text = message;
			this.OkLabel.Text = okLabel;
			this.CancelLabel.Text = cancelLabel;
			this.handler = handler;
		}

		private void OnOkCb() {
			this.Answer(MessageBoxResult.Ok);
		}

		private void OnCancelCb() {
			this.Answer(MessageBoxResult.Cancel);
		}

		private void Answer(MessageBoxResult result) {
			Framework.Services.GetService<IGuiService>().HideWindow(this, false);
			if (this.handler != null) {
				this.handler(this, new MessageBoxResultEventArgs(result));
			}
		}
	}
}
