/*
 * Draws two ring sectors sized by each side's share of military power. The first Refresh reads the
 * player's and the enemy group's power and colours and passes them to the second. The second turns
 * both values into shares of their total, sets the ring thickness, and either sets or animates
 * each sector's end angle.
 */
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattlePowerGauge : GuiBehaviour
{
  public AgePrimitiveSector LeftPowerGauge;
  public AgePrimitiveSector RightPowerGauge;
  public float MinThickness = 0.05f;
  public float MaxThickness = 0.15f;

  public void Refresh(EncounterGroup playerEncounterGroup, EncounterGroup enemyEncounterGroup, bool useSetup, bool animated = false)
  {
    float playerMilitaryPower = GuiBattleHelpers.GetMilitaryPower(playerEncounterGroup, useSetup, true);
    Color playerColor = playerEncounterGroup.Leader.Empire.Color;
    float enemyMilitaryPower = GuiBattleHelpers.GetMilitaryPower(enemyEncounterGroup, useSetup, true);
    // The enemy colour comes from the leader's DisplayedEmpire, while the player colour comes from
    // Empire.
    Color enemyColor = enemyEncounterGroup.Leader.DisplayedEmpire.Color;
    this.Refresh(playerMilitaryPower, playerColor, enemyMilitaryPower, enemyColor, 0.5f, animated);
  }

  public void Refresh(float leftValue, Color leftColor, float rightValue, Color rightColor, float thicknessRatio = 0.5f, bool animated = false)
  {
    float total = leftValue + rightValue;
    // A total of 0 gives both shares 0, so both sectors are hidden.
    leftValue = total > 0.0 ? leftValue / total : 0.0f;
    rightValue = total > 0.0 ? rightValue / total : 0.0f;
    // A thicknessRatio of 0 gives MinThickness and 1 gives MaxThickness. The default 0.5 gives
    // 0.1, so the ring spans radius 0.95 to 1.05.
    float thickness = Mathf.Lerp(this.MinThickness, this.MaxThickness, thicknessRatio);
    this.LeftPowerGauge.AgeTransform.Visible = leftValue > 0.0;
    this.LeftPowerGauge.TintColor = leftColor;
    this.LeftPowerGauge.MinRadius = 1f - thickness * 0.5f;
    this.LeftPowerGauge.MaxRadius = 1f + thickness * 0.5f;
    this.RightPowerGauge.AgeTransform.Visible = rightValue > 0.0;
    this.RightPowerGauge.TintColor = rightColor;
    this.RightPowerGauge.MinRadius = 1f - thickness * 0.5f;
    this.RightPowerGauge.MaxRadius = 1f + thickness * 0.5f;
    AgeModifierSet leftModifierSet = this.LeftPowerGauge.GetComponent<AgeModifierSet>();
    AgeModifierSet rightModifierSet = this.RightPowerGauge.GetComponent<AgeModifierSet>();
    // Each sector runs from 1 degree to its share × 360 − 1. For example, shares of 0.75 and 0.25
    // give end angles of 269 and 89.
    this.LeftPowerGauge.MinAngle = 1f;
    this.RightPowerGauge.MinAngle = 1f;
    // Animation needs both modifier sets. Each sector then restarts at 1 degree and animates to
    // its end angle; otherwise both angles are set at once.
    if (animated && leftModifierSet != null && rightModifierSet != null)
    {
      this.LeftPowerGauge.MaxAngle = 1f;
      leftModifierSet.AnimateTo("AgePrimitiveSector", "MaxAngle", leftValue * 360f - 1f);
      this.RightPowerGauge.MaxAngle = 1f;
      rightModifierSet.AnimateTo("AgePrimitiveSector", "MaxAngle", rightValue * 360f - 1f);
    }
    else
    {
      this.LeftPowerGauge.MaxAngle = leftValue * 360f - 1f;
      this.RightPowerGauge.MaxAngle = rightValue * 360f - 1f;
    }
  }
}
