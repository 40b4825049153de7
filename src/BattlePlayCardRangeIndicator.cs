/*
 * Draws one flotilla's optimal range as a row of dashes, with a marker over the chosen dash.
 * Refresh hides the indicator when the index has no matching dash. Otherwise it orders and mirrors
 * the dashes by side: the player empire's flotillas run ascending, while others run descending
 * with the marker turned 180 degrees. It then places the empire-tinted marker over the chosen
 * dash, hides that dash and disables the indicator for an invalid flotilla setup.
 */
using Amplitude.Unity.Gui;

public class BattlePlayCardRangeIndicator : GuiBehaviour
{
  public AgeTransform Dashes;
  public AgeTransform Dot;
  public AgeTransform OptimalRangeDash;
  public AgePrimitiveImage OptimalRangeDashPreIcon;
  public AgePrimitiveImage OptimalRangeDashShipIcon;
  public AgePrimitiveImage OptimalRangeDashPostIcon;
  /// <summary>
  /// Range names by dash index are 0 long, 1 medium and 2 short; they are used for the tooltip
  /// title.
  /// </summary>
  private string[] rangeNames = new string[3]{ GuiShip.ShipEfficiencyRange.Long.ToString(), GuiShip.ShipEfficiencyRange.Medium.ToString(), GuiShip.ShipEfficiencyRange.Short.ToString() };

  public void Refresh(int optimalRangeIndex, Empire empire, EncounterFlotillaSetup flotillaSetup)
  {
    if (optimalRangeIndex >= this.Dashes.Children.Count || optimalRangeIndex < 0)
    {
      this.AgeTransform.Visible = false;
      Gui.LogWarning("No dash for range indexed : " + optimalRangeIndex);
    }
    else
    {
      this.AgeTransform.Visible = true;
      for (int index = 0; index < this.Dashes.Children.Count; ++index)
        this.Dashes.Children[index].Visible = true;
      AgeTooltip tooltip = this.AgeTransform.AgeTooltip;
      this.Dashes.IsTable = true;
      if (empire.Index == Gui.PlayerEmpire.Index)
      {
        this.AgeTransform.X = this.AgeTransform.PixelMarginLeft;
        this.Dashes.X = 0.0f;
        this.Dashes.FirstOrder = AgeTableSortOrder.Ascending;
        this.Dashes.ArrangeChildren(false);
        this.OptimalRangeDash.TiltAngle = 0.0f;
        this.Dot.AttachRight = true;
        this.Dot.AttachLeft = false;
        if (tooltip != null)
          tooltip.AnchorMode = AgeTooltipAnchorMode.RightStack;
      }
      else
      {
        this.AgeTransform.X = this.AgeTransform.PixelMarginLeft * -1f;
        this.Dashes.X = this.Dashes.PixelMarginLeft;
        this.Dashes.FirstOrder = AgeTableSortOrder.Descending;
        this.Dashes.ArrangeChildren(false);
        this.OptimalRangeDash.TiltAngle = 180f;
        this.Dot.AttachRight = false;
        this.Dot.AttachLeft = true;
        if (tooltip != null)
          tooltip.AnchorMode = AgeTooltipAnchorMode.LeftStack;
      }
      this.Dashes.IsTable = false;
      AgePrimitiveImage chosenDash = this.Dashes.Children[optimalRangeIndex].GetComponent<AgePrimitiveImage>();
      // Centres the marker on the chosen dash as the dash X plus half its width, minus half the
      // marker's width. For example, Dashes.X 0, a dash at X 40 with width 20, and a marker width
      // of 30 give 35.
      this.OptimalRangeDash.X = this.Dashes.X + chosenDash.AgeTransform.X + chosenDash.AgeTransform.Width * 0.5f - this.OptimalRangeDash.Width * 0.5f;
      this.OptimalRangeDashPreIcon.TintColor = empire.Color;
      this.OptimalRangeDashShipIcon.TintColor = empire.Color;
      this.OptimalRangeDashPostIcon.TintColor = empire.Color;
      // The marker takes the chosen dash's place, so that dash is hidden; the loop above first
      // re-shows any dash hidden by an earlier refresh.
      chosenDash.Visible = false;
      if (tooltip != null)
        tooltip.Content = Gui.Localize("%AdvancedPlayFlotillaOptimalRangeTitle", Gui.GetLocalizedTitle(this.rangeNames[optimalRangeIndex]));
      // A null setup counts as valid, so the indicator stays enabled.
      this.AgeTransform.Enable = flotillaSetup == null || flotillaSetup.IsFlotillaValid;
    }
  }
}
