using Amplitude;

/// <summary>
/// The diplomacy screen: the name of the GUI element of war exhaust, which the battle report shows
/// too.
/// </summary>
public class DiplomacyScreen {
	public static readonly StaticString WarExhaustGuiElementName = "WarExhaust";
}
