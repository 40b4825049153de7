// Stand-in for the GUI framework's AgeLocalizer, which the game's files name in the global
// namespace: there are no localization tables, so a string localizes to itself.
public class AgeLocalizer {
	public static readonly AgeLocalizer Instance = new AgeLocalizer();

	public string LocalizeString(string key) {
		return key;
	}
}
