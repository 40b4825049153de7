/*
 * Fills the simplified battle card's title with only the ship's role symbol, tinted with the enemy
 * colour for any empire other than the player's, and logs an error without changing anything when
 * the holder is not a GalaxyEncounterShip.
 */
using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleShipCardSimple : BattleEntityCardExtended
{
	#region Public fields
	public AgePrimitiveLabel ShipTitleLabel;
	#endregion

	#region BattleEntityCardExtended overrides
	protected override void RefreshTitle()
	{
		var guiBattleCardHolderShip = this.GuiBattleCardHolder as GalaxyEncounterShip;
		if (guiBattleCardHolderShip == null)
		{
			Gui.LogError("The BattleShipCardSimple's GuiBattleCardHolder is not a GalaxyEncounterShip.");
			return;
		}

		this.ShipTitleLabel.Text = Gui.GetSymbolString(guiBattleCardHolderShip.EncounterShip.RoleName, false, false);
		this.ShipTitleLabel.TintColor = this.GuiBattleCardHolder.Empire != Gui.PlayerEmpire ? Gui.GetColor("ColorBattleEnemySide", false) : Gui.GetColor("ColorBattlePlayerSide", false);
	}
	#endregion
}
