/*
 * Shows one battle play slot as a card that is filled, available or locked, and relays drag-drop
 * and click results to its owning window. Bind stores the window, empires, flags and flotilla
 * setups, then calls Refresh. Refresh toggles the state groups, allows dragging only for filled
 * slots on draggable cards, and rebuilds the main group and the tooltip. Deck changes and clicks
 * are reported to Client through Unity SendMessage as OnDeckChanged or OnClickPlayCb. No messages
 * are sent once Unbind has cleared Client.
 */
using System.Collections.Generic;
using Amplitude.Extensions;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Gui.SimulationEffect;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Simulation.Advanced;
using Amplitude.Unity.Simulation.Advanced.DepartmentOfDefenseInternal;
using UnityEngine;

public class BattlePlayCard : GuiBehaviour, IDragDropItem
{
  public DraggableItem MyDraggableItem;
  public AgeTransform DragFrame;
  public AgeTransform MainGroup;
  public AgeControlToggle Toggle;
  public AgePrimitiveLabel PlayTitle;
  public AgeTransform FlotillaRangeIndicators;
  public AgePrimitiveImage FamilyIcon;
  public GuiEffectMapper FamilyEffectsMapper;
  public AgePrimitiveLabel NoEffectsLabel;
  public AgePrimitiveImage EffectsBackground;
  public AgeTransform EmptyGroup;
  public AgePrimitiveFrame EmptyFrame;
  public AgeTransform LockedGroup;
  public AgeTooltip Tooltip;
  public GuiHighlightBaseTarget Highlight;
  public float EmptyFrameDashSpeedOnHover = 60f;

  public GuiBattlePlaySlot GuiBattlePlaySlot { get; private set; }

  public GuiWindow Client { get; private set; }

  public Empire Empire { get; private set; }

  public Empire OpposingEmpire { get; private set; }

  public List<EncounterFlotillaSetup> FlotillaSetups { get; private set; }

  public bool CanDrag { get; private set; }

  public bool IsDeckSlot { get; private set; }

  public int Index { get; private set; }

  public bool IsBound { get; private set; }

  public void Bind(GuiWindow client, GuiBattlePlaySlot guiBattlePlaySlot, Empire empire, bool canDrag, bool isDeckSlot, int index, Amplitude.StaticString failureFlag = null, Empire opposingEmpire = null, List<EncounterFlotillaSetup> flotillaSetups = null)
  {
    this.Client = client;
    this.Empire = empire;
    this.Index = index;
    this.CanDrag = canDrag;
    this.IsDeckSlot = isDeckSlot;
    this.OpposingEmpire = opposingEmpire;
    this.FlotillaSetups = flotillaSetups;
    // The drag frame shows for draggable cards, and also for deck slots that cannot be dragged.
    this.DragFrame.Visible = this.CanDrag || this.IsDeckSlot;
    // Refresh runs before IsBound is set, so IsBound is still false during this first refresh.
    this.Refresh(guiBattlePlaySlot, failureFlag);
    this.IsBound = true;
  }

  public void Unbind()
  {
    // The slot is cleared as well, and Refresh dereferences the slot it is given, so it needs a
    // non-null slot before the card is used again.
    this.IsBound = false;
    this.Client = null;
    this.Empire = null;
    this.OpposingEmpire = null;
    this.FlotillaSetups = null;
    this.GuiBattlePlaySlot = null;
  }

  public void Refresh(GuiBattlePlaySlot guiBattlePlaySlot, Amplitude.StaticString failureFlag = null)
  {
    this.GuiBattlePlaySlot = guiBattlePlaySlot;
    // Each group matches one status, so at most one of them is visible.
    this.MainGroup.Visible = this.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Filled;
    this.EmptyGroup.Visible = this.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Available;
    this.LockedGroup.Visible = this.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Locked;
    this.MyDraggableItem.CanDrag = this.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Filled && this.CanDrag;
    // RefreshMainGroup reads the MainGroup.Visible value set just above and does nothing for
    // available or locked slots.
    this.RefreshMainGroup();
    this.RefreshTooltip(failureFlag);
  }

  public void OnApplyDrop(GameObject obj, DraggableItem.DragDropItemStatus status, bool success)
  {
    if (this.Client == null)
      return;
    // When this card receives a successful drop, it stops the dash animation and reports both
    // cards, but only if the dropped object is a play card and this slot is not locked. Otherwise,
    // a filled deck-slot card whose drag failed is reported with a null target.
    if (status == DraggableItem.DragDropItemStatus.Receiver && success)
    {
      this.EmptyFrame.DashSpeed = 0.0f;
      BattlePlayCard draggedCard = obj.GetComponent<BattlePlayCard>();
      if (draggedCard != null && this.GuiBattlePlaySlot.Status != EncounterPlayDeckSlot.SlotState.Locked)
        this.Client.SendMessage("OnDeckChanged", new BattlePlayCard.PlayCardDropInfo(this, draggedCard));
    }
    else if (status == DraggableItem.DragDropItemStatus.Dragged && !success && (this.IsDeckSlot && this.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Filled))
      this.Client.SendMessage("OnDeckChanged", new BattlePlayCard.PlayCardDropInfo(null, this));
    // The sound plays for every drop result once Client is set, including failed drops.
    Gui.PlaySound(4116586482u);
  }

  public void OnCancelDrop(GameObject obj, DraggableItem.DragDropItemStatus status)
  {
    if (status != DraggableItem.DragDropItemStatus.Receiver)
      return;
    // Only the receiving card resets its hover dash animation.
    this.OnMouseLeaveCb(obj);
  }

  private void RefreshMainGroup()
  {
    if (!this.MainGroup.Visible)
      return;
    this.PlayTitle.Text = this.GuiBattlePlaySlot.Title;
    // Each range indicator child is refreshed by RefreshFlotillaRangeIndicator, which receives the
    // child's index.
    this.FlotillaRangeIndicators.RefreshChildrenIList<AgeTransform>(this.FlotillaRangeIndicators.Children, this.RefreshFlotillaRangeIndicator);
    // The icon and its tooltip share one key: "Play" plus the play's family name.
    this.FamilyIcon.Image = Gui.GetTexture("Play" + this.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition.FamilyName, Gui.ImageSize.Medium, null);
    if (this.FamilyIcon.AgeTransform.AgeTooltip != null)
      this.FamilyIcon.AgeTransform.AgeTooltip.Content = Gui.GetLocalizedDescription("Play" + this.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition.FamilyName);
    if (this.EffectsBackground != null)
      this.EffectsBackground.Image = this.GuiBattlePlaySlot.GetImage(Gui.ImageSize.Medium);
    List<EffectDescription> effects = new List<EffectDescription>();
    // Parses the play's estimated modifiers into effect lines; if there are none, NoEffectsLabel
    // is shown instead of the table.
    new SimulationEffectParser().ParseSimulationDescriptors(this.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition.GetEstimatedModifiersFromEnemyPlay(null), ref effects, "ClassEmpire", null, null, true, false, 0, 1f);
    if (effects.Count > 0)
    {
      this.FamilyEffectsMapper.LoadEffects(effects, true, false, false);
      this.FamilyEffectsMapper.EffectLinesTable.Visible = true;
      this.NoEffectsLabel.Visible = false;
      // A table taller than the mapper once its top and bottom margins are added is pinned to the
      // top margin. For example, a 120-high table with margins of 10 and 10 in a 130-high mapper
      // is pinned, while an 80-high table is centred.
      if ((double) this.FamilyEffectsMapper.EffectLinesTable.Height + (double) this.FamilyEffectsMapper.EffectLinesTable.PixelMarginTop + (double) this.FamilyEffectsMapper.EffectLinesTable.PixelMarginBottom > (double) this.FamilyEffectsMapper.AgeTransform.Height)
        this.FamilyEffectsMapper.EffectLinesTable.Y = this.FamilyEffectsMapper.EffectLinesTable.PixelMarginTop;
      else
        this.FamilyEffectsMapper.EffectLinesTable.CenterOnParentVertically();
    }
    else
    {
      this.FamilyEffectsMapper.EffectLinesTable.Visible = false;
      this.NoEffectsLabel.Visible = true;
    }
  }

  private void RefreshFlotillaRangeIndicator(AgeTransform tableItem, AgeTransform child, int index)
  {
    BattlePlayCardRangeIndicator rangeIndicator = tableItem.GetComponent<BattlePlayCardRangeIndicator>();
    if (rangeIndicator == null)
      return;
    // An indicator past the end of the setups list gets a null setup, as does every indicator when
    // no list was bound.
    EncounterFlotillaSetup flotillaSetup = this.FlotillaSetups != null && index < this.FlotillaSetups.Count ? this.FlotillaSetups[index] : null;
    rangeIndicator.Refresh(this.GuiBattlePlaySlot.GetFlotillaOptimalRangeIndex(index), this.Empire, flotillaSetup);
  }

  private void RefreshTooltip(Amplitude.StaticString failureFlag)
  {
    if (this.Tooltip == null)
      return;
    string content = string.Empty;
    switch (this.GuiBattlePlaySlot.Status)
    {
      case EncounterPlayDeckSlot.SlotState.Filled:
        DepartmentOfDefense agency = this.Empire.GetAgency<DepartmentOfDefense>();
        float selectionsCount = agency.GetPlaySelectionsCount(this.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition.Name);
        float selectionsCountOverall = agency.PlaySelectionsCountOverall;
        // The ratio is guarded against an overall count of zero, which gives 0. It is shown as a
        // percentage, for example 3 out of 10 gives 30%.
        float selectionRate = selectionsCountOverall > 0.0 ? selectionsCount / selectionsCountOverall : 0.0f;
        // With an opposing empire, the player's tooltip shows both the overall rate and the rate
        // against that empire. Another empire's tooltip shows only the rate against the opposing
        // empire.
        if (this.OpposingEmpire != null)
        {
          float selectionsCountAgainstEmpire = agency.GetPlaySelectionsCountAgainstEmpire(this.GuiBattlePlaySlot.GuiCard.EncounterPlayDefinition.Name, this.OpposingEmpire.Index);
          float overallAgainstEmpire = agency.GetPlaySelectionsCountOverallAgainstEmpire(this.OpposingEmpire.Index);
          float selectionRateAgainstEmpire = overallAgainstEmpire > 0.0 ? selectionsCountAgainstEmpire / overallAgainstEmpire : 0.0f;
          content = this.Empire != Gui.PlayerEmpire ? Gui.Localize("%AdvancedPlayEnemySelectionRateTitle", selectionRateAgainstEmpire.ToString(0, true, false)) : Gui.Localize("%AdvancedPlayPlayerAgainstEmpireSelectionRateTitle", selectionRate.ToString(0, true, false), selectionRateAgainstEmpire.ToString(0, true, false));
        }
        else
          content = Gui.Localize("%AdvancedPlayPlayerSelectionRateTitle", selectionRate.ToString(0, true, false));
        // Filled slots use the card's own tooltip class and target the card, while the other
        // states use a simple text tooltip with no target.
        this.Tooltip.Class = this.GuiBattlePlaySlot.GuiCard.TooltipClass;
        this.Tooltip.Target = this.GuiBattlePlaySlot.GuiCard;
        break;
      case EncounterPlayDeckSlot.SlotState.Available:
        this.Tooltip.Class = "Simple";
        this.Tooltip.Target = null;
        content = !this.CanDrag ? Gui.Localize("%BattlePlayCardEmptyDescription") : Gui.Localize("%BattlePlayCardAvailableDescription");
        break;
      case EncounterPlayDeckSlot.SlotState.Locked:
        this.Tooltip.Class = "Simple";
        this.Tooltip.Target = null;
        content = Gui.Localize("%BattlePlayCardLockedDescription");
        break;
    }
    // The failure flag wraps whatever content the state produced; a status outside the three cases
    // leaves the content empty.
    if (failureFlag != null)
      this.Tooltip.Content = Gui.FormatFailure(content, failureFlag, null, null, null, Gui.Rounding.None);
    else
      this.Tooltip.Content = content;
  }

  private void OnClickCb(GameObject obj)
  {
    // A draggable card's toggle is always turned off. Otherwise the toggle is turned on and the
    // click is reported to Client.
    if (this.CanDrag)
    {
      this.Toggle.State = false;
    }
    else
    {
      this.Toggle.State = true;
      if (this.Client == null)
        return;
      this.Client.SendMessage("OnClickPlayCb", this.gameObject);
    }
  }

  private void OnMouseEnterCb(GameObject obj)
  {
    // The dashed hover animation starts only while something is being dragged.
    if (Gui.GuiService.ActiveDraggableItem == null)
      return;
    this.EmptyFrame.DashSpeed = this.EmptyFrameDashSpeedOnHover;
  }

  private void OnMouseLeaveCb(GameObject obj)
  {
    if (this.EmptyFrame.DashSpeed == 0.0)
      return;
    this.EmptyFrame.DashSpeed = 0.0f;
  }

  public class PlayCardDropInfo
  {
    /// <summary>
    /// TargetCard is null when a filled deck card's drag failed, as reported by OnApplyDrop.
    /// </summary>
    public PlayCardDropInfo(BattlePlayCard targetCard, BattlePlayCard draggedCard)
    {
      this.TargetCard = targetCard;
      this.DraggedCard = draggedCard;
    }

    public BattlePlayCard TargetCard { get; set; }

    public BattlePlayCard DraggedCard { get; set; }
  }
}
