using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using UnityEngine;

/// <summary>
/// The GUI's shortcuts to its services, the player's empire and controller, the GUI elements and
/// their images and colours, the localizer, the failures as the GUI tells of them (and the hints of
/// the buttons that they disable), the game, and its log category.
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

	public static Game Game {
		get { return Game.GetGame(); }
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

	/// <summary>The description, then that of the failure, if any.</summary>
	public static string FormatFailureInfo(string description, FailureInfo failureInfo, Gui.Rounding rounding) {
		return Gui.FormatFailureInfos(description, failureInfo != null ? new List<FailureInfo> { failureInfo } : new List<FailureInfo>(), rounding);
	}

	/// <summary>The description, then that of each failure.</summary>
	public static string FormatFailureInfos(string description, List<FailureInfo> failureInfos, Gui.Rounding rounding) {
		return failureInfos.Aggregate(Gui.Localize(description), (text, failureInfo) => Gui.FormatFailure(text, failureInfo.Flag, null, null, failureInfo.Value, rounding));
	}

	/// <summary>
	/// A button's hint would lead the player to where its failures are mended; no screen of this
	/// code mends one, so no hint is kept, and none is active.
	/// </summary>
	public static void FormatButtonHint(AgeTransform button, List<FailureInfo> failureInfos) {
	}

	public static bool IsHintActive(AgeTransform button) {
		return false;
	}

	public static bool ActivateHint(AgeTransform button) {
		return false;
	}

	public static string HighlightText(string text) {
		return Gui.ColorizeText(text, "#HIGHLIGHT#");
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

	/// <summary>The costs, which are plain amounts here: neither the element nor the formulas' variables change them.</summary>
	public static string FormatCosts(DatatableElement element, Empire empire, KeyValuePair<StaticString, object>[] costInterpreterVariables, ICost[] costs, float multiplier, List<float> multipliers, Rounding rounding) {
		return Gui.FormatCosts(null, null, string.Empty, costs, multiplier, multipliers, rounding);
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

	public static void Assert(bool condition) {
		Diagnostics.Assert(condition, "[Gui] Assertion failed.");
	}

	public static void AssertNotNull(object value) {
		Diagnostics.Assert(value != null, "[Gui] A value is null.");
	}

	public static void LogWarning(string format, params object[] args) {
		Diagnostics.LogWarning("[Gui] " + format, args);
	}

	public static void Log(string format, params object[] args) {
		Diagnostics.Log("[Gui] " + format, args);
	}

	public static void LogError(string format, params object[] args) {
		Diagnostics.LogError("[Gui] " + format, args);
	}

	/// <summary>A symbol is art of the GUI's font: the text names it in brackets, with or without its options.</summary>
	public static string GetSymbolString(StaticString symbolName, bool colorize = false, bool tooltip = false) {
		return StaticString.IsNullOrEmpty(symbolName) ? string.Empty : "[" + symbolName + "]";
	}

	/// <summary>What a coroutine of the GUI that throws hands its exception to: the log.</summary>
	public static void CoroutineExceptionCb(System.Exception exception) {
		Gui.LogError("A coroutine failed: {0}", exception);
	}

	/// <summary>Waits until the service is published, then hands it to the action.</summary>
	public static IEnumerator WaitForServiceThenAssign<T>(System.Action<T> assign) where T : class {
		while (Services.GetService<T>() == null) {
			yield return null;
		}
		assign(Services.GetService<T>());
	}

	/// <summary>Waits until the service is published, then hands a weak reference to it to the action.</summary>
	public static IEnumerator WaitForServiceThenAssignWeakRef<T>(System.Action<Amplitude.WeakReference<T>> assign) where T : class {
		return Gui.WaitForServiceThenAssign<T>(service => assign(new Amplitude.WeakReference<T>(service)));
	}

	/// <summary>The lobby slot of the player of this machine, in the session.</summary>
	public static LobbySlot GetPlayerLobbySlot(Session session) {
		return session != null ? session.LocalPlayerLobbySlot : null;
	}

	public static Color ColorFrom255Based(int red, int green, int blue) {
		return new Color { r = red / 255f, g = green / 255f, b = blue / 255f, a = 1f };
	}

	/// <summary>The description of each failure, one a line.</summary>
	public static string FormatFailureInfos(List<FailureInfo> failureInfos, Gui.Rounding rounding) {
		return string.Join("\n", failureInfos.Select(failureInfo => Gui.GetLocalizedDescription("Failure" + failureInfo.Flag)));
	}

	public enum Rounding {
		None,
	}

	public static class ImageSize {
		public static readonly StaticString Small = "Small";
		public static readonly StaticString Large = "Large";
		public static readonly StaticString Leader = "Leader";
		public static readonly StaticString Quest = "Quest";
		public static readonly StaticString Medium = "Medium";
		public static readonly StaticString Mood = "Mood";
	}
}
