// Stand-in for the GUI framework's MessageBoxResultEventArgs: the player's answer to a message box,
// which its handler gets.
namespace Amplitude.Unity.Gui {
	public class MessageBoxResultEventArgs : System.EventArgs {
		public MessageBoxResultEventArgs(MessageBoxResult result) {
			this.Result = result;
		}

		public delegate void EventHandler(object sender, MessageBoxResultEventArgs e);

		public MessageBoxResult Result { get; private set; }
	}
}
