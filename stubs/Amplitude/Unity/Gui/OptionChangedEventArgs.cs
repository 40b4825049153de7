// Stand-in for the GUI framework's OptionChangedEventArgs: the registry path of the option that
// changed.
using System;

namespace Amplitude.Unity.Gui {
	public class OptionChangedEventArgs : EventArgs {
		public OptionChangedEventArgs(StaticString optionRegistryPath) {
			this.OptionRegistryPath = optionRegistryPath;
		}

		public StaticString OptionRegistryPath { get; private set; }
	}
}
