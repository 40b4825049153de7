using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's shortcuts to its services, the player's empire and controller, the GUI elements and
/// their images, the localizer, and its log category.
/// </summary>
public static class Gui {
	public static IGuiWrapperProviderService GuiWrapperProviderService {
		get { return Services.GetService<IGuiWrapperProviderService>(); }
	}

	public static IGuiService GuiService {
		get { return Services.GetService<IGuiService>(); }
	}

	public static IGuiNotificationService GuiNotificationService {
		get { return Services.GetService<IGuiNotificationService>(); }
	}

	public static Empire PlayerEmpire {
		get {
			PlayerController playerController = Gui.GetActivePlayerController();
			return playerController != null ? playerController.Empire : null;
		}
	}

	public static PlayerController GetActivePlayerController() {
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		return playerControllerRepositoryService != null ? playerControllerRepositoryService.ActivePlayerController : null;
	}

	public static GuiElement GetGuiElement(StaticString name) {
		IDatabase<GuiElement> database = Databases.GetDatabase<GuiElement>(false);
		return database != null ? database.GetValue(name) : null;
	}

	public static string GetDescription(StaticString guiElementName) {
		GuiElement guiElement = Gui.GetGuiElement(guiElementName);
		return guiElement != null ? guiElement.Description : (string)guiElementName;
	}

	/// <summary>The art of the GUI is not in this code: every image is a blank placeholder.</summary>
	public static Texture2D GetTexture(GuiElement guiElement, StaticString size, string suffix) {
		return Texture2D.whiteTexture;
	}

	/// <summary>There are no localization tables: the localizer gives back the key it is given.</summary>
	public static string Localize(string key) {
		return key;
	}

	public static string ColorizeText(string text, string color) {
		return color + text + "#REVERT#";
	}

	public static IGuiGameWindowService GuiGameWindowService {
		get { return Services.GetService<IGuiGameWindowService>(); }
	}

	public static void AssertNotNull(object value) {
		Diagnostics.Assert(value != null, "[Gui] A value is null.");
	}

	public static void LogWarning(string format, params object[] args) {
		Diagnostics.LogWarning("[Gui] " + format, args);
	}

	public static class ImageSize {
		public static readonly StaticString Medium = "Medium";
		public static readonly StaticString Mood = "Mood";
	}
}
