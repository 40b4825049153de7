using System.Collections.Generic;

/// <summary>
/// What gives the cards of a thing of a battle (its holder) in the galaxy view: bound to the holder,
/// shown with the battle screen while in the scan view, and whether one of its cards shows.
/// </summary>
public interface IDockHolderEntityCardProvider {
	IGuiBattleCardHolder GuiBattleCardHolder { get; }

	bool IsVisible { get; }

	bool IsInScanView { get; set; }

	IEnumerable<BattleEntityCard> BattleEntityCards { get; }

	void OnShowBattleScreen();

	void Bind(IGuiBattleCardHolder battleCardHolder, GalaxyEncounter galaxyEncounter, List<IGuiBattleCardHolder> visibilityObstacles);
}
