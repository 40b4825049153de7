using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// The GUI's shortcuts to its services, and its log category.
/// </summary>
public static class Gui {
	public static IGuiWrapperProviderService GuiWrapperProviderService {
		get { return Services.GetService<IGuiWrapperProviderService>(); }
	}

	public static IGuiGameWindowService GuiGameWindowService {
		get { return Services.GetService<IGuiGameWindowService>(); }
	}

	public static void AssertNotNull(object value) {
		Diagnostics.Assert(value != null, "[Gui] A value is null.");
	}
}
