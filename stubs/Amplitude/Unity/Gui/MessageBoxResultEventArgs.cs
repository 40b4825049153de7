// Stand-in for the GUI framework's MessageBoxResultEventArgs: the player's answer to a message box.
using System;

namespace Amplitude.Unity.Gui {
	public class MessageBoxResultEventArgs : EventArgs {
		public MessageBoxResultEventArgs(MessageBoxResult result) {
			this.Result = result;
		}

		public delegate void EventHandler(object sender, MessageBoxResultEventArgs e);

		public MessageBoxResult Result { get; private set; }
	}
}
