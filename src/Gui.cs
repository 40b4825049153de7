using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI's shortcuts to its services, the player's empire and controller, the GUI elements and
/// their images and colours, the localizer, the failures as the GUI tells of them, and its log
/// category.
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

	public static GuiEmpire PlayerGuiEmpire {
		get { return Gui.GuiWrapperProviderService.GetGuiEmpire(Gui.PlayerEmpire); }
	}

	public static PlayerController GetActivePlayerController() {
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		return playerControllerRepositoryService != null ? playerControllerRepositoryService.ActivePlayerController : null;
	}

	public static GuiElement GetGuiElement(StaticString name) {
		IDatabase<GuiElement> database = Databases.GetDatabase<GuiElement>(false);
		return database != null ? database.GetValue(name) : null;
	}

	public static string GetTitle(StaticString guiElementName) {
		GuiElement guiElement = Gui.GetGuiElement(guiElementName);
		return guiElement != null ? guiElement.Title : (string)guiElementName;
	}

	public static string GetLocalizedTitle(StaticString guiElementName) {
		return Gui.Localize(Gui.GetTitle(guiElementName));
	}

	public static string GetDescription(StaticString guiElementName) {
		GuiElement guiElement = Gui.GetGuiElement(guiElementName);
		return guiElement != null ? guiElement.Description : (string)guiElementName;
	}

	public static string GetLocalizedDescription(StaticString guiElementName) {
		return Gui.Localize(Gui.GetDescription(guiElementName));
	}

	public static ExtendedGuiElement GetExtendedGuiElement(StaticString guiElementName) {
		return Gui.GetGuiElement(guiElementName) as ExtendedGuiElement;
	}

	/// <summary>The colour of the GUI element of the name; white when there is none (logged if asked).</summary>
	public static Color GetColor(StaticString guiElementName, bool logIfMissing) {
		ExtendedGuiElement guiElement = Gui.GetExtendedGuiElement(guiElementName);
		if (guiElement == null && logIfMissing) {
			Gui.LogWarning("No colour is named '{0}'.", guiElementName);
		}
		return guiElement != null ? guiElement.Color : Color.white;
	}

	/// <summary>The art of the GUI is not in this code: every image is a blank placeholder.</summary>
	public static Texture2D GetTexture(GuiElement guiElement, StaticString size, string suffix = null) {
		return Texture2D.whiteTexture;
	}

	public static Texture2D GetTexture(StaticString guiElementName, StaticString size, Texture2D defaultTexture = null) {
		return Gui.GetTexture(Gui.GetGuiElement(guiElementName), size);
	}

	/// <summary>There is no audio: no sound is played.</summary>
	public static void PlaySound(uint soundId) {
	}

	/// <summary>There are no localization tables: the localizer gives back the key it is given.</summary>
	public static string Localize(string key) {
		return key;
	}

	/// <summary>
	/// Without tables, a key that numbers the places of its arguments takes them there; any other
	/// is followed by its arguments.
	/// </summary>
	public static string Localize(string key, params object[] arguments) {
		return key.Contains("{0}") ? string.Format(key, arguments) : key + ": " + string.Join(", ", arguments);
	}

	/// <summary>The description, then that of the failure.</summary>
	public static string FormatFailure(string description, StaticString failureFlag, object context, object target, object value, Gui.Rounding rounding) {
		return Gui.Localize(description) + "\n" + Gui.GetLocalizedDescription("Failure" + failureFlag);
	}

	public static string FormatFailureInfo(string description, FailureInfo failureInfo, Gui.Rounding rounding) {
		return Gui.FormatFailure(description, failureInfo.Flag, null, null, failureInfo.Value, rounding);
	}

	/// <summary>The image takes the size of its texture.</summary>
	public static void ForceRealTextureSize(AgePrimitiveImage image, bool force) {
		image.AgeTransform.Width = image.Image.width;
		image.AgeTransform.Height = image.Image.height;
	}

	/// <summary>What the player holds over the galaxy view, such as a tool's cursor; none by default.</summary>
	public static object Cursor { get; set; }

	public static object GetCursor() {
		return Gui.Cursor;
	}

	/// <summary>A cost as the GUI writes it: its amount, then its resource (whose icon is art).</summary>
	public static string FormatCost(ICost cost, Empire empire, string prefix, bool withIcon, Rounding rounding) {
		return Gui.FormatCosts(null, null, prefix, new[] { cost }, 1f, null, rounding);
	}

	/// <summary>Costs as the GUI writes them, each times the multiplier and, if given, its own.</summary>
	public static string FormatCosts(IConstructible constructible, ICostResolutionContext context, string prefix, ICost[] costs, float multiplier, List<float> multipliers, Rounding rounding) {
		return prefix + string.Join(", ", costs.Select((cost, index) => string.Format("{0} {1}", cost.Value * multiplier * (multipliers != null ? multipliers[index] : 1f), cost.ResourceName)));
	}

	public static string FormatCosts(ICost[] costs, Empire empire, string prefix, Rounding rounding) {
		return Gui.FormatCosts(null, null, prefix, costs, 1f, null, rounding);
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

	public enum Rounding {
		None,
	}

	public static class ImageSize {
		public static readonly StaticString Small = "Small";
		public static readonly StaticString Medium = "Medium";
		public static readonly StaticString Mood = "Mood";
	}
}
