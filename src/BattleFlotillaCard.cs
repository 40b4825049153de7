/*
 * Sets the flotilla card's title to the flotilla's one-based number and tints it with the player
 * or enemy colour according to the holder's empire.
 */
using System;
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleFlotillaCard : BattleEntityCardExtended
{
  public AgePrimitiveLabel FlotillaTitleLabel;

  protected override void RefreshTitle()
  {
    GalaxyEncounterFlotilla encounterFlotilla = this.GuiBattleCardHolder as GalaxyEncounterFlotilla;
    // A holder of another type is logged and leaves the label unchanged.
    if (encounterFlotilla == null)
    {
      Gui.LogError("The BattleFlotillaCard's GuiBattleCardHolder is not a GalaxyEncounterFlotilla.");
      return;
    }
    this.FlotillaTitleLabel.Text = (encounterFlotilla.EncounterFlotilla.Index + 1).ToString();
    this.FlotillaTitleLabel.TintColor = this.GuiBattleCardHolder.Empire != Gui.PlayerEmpire ? Gui.GetColor("ColorBattleEnemySide", false) : Gui.GetColor("ColorBattlePlayerSide", false);
  }
}
