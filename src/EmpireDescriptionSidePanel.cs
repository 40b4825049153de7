/*
 * Describes an empire in a side panel: a leader portrait, leader and government, faction,
 * affinity, major population and a list of active faction traits. Bind stores the empire and
 * builds a new GuiEmpire wrapper for it. The portrait is loaded when the panel starts showing, or
 * straight away in Bind if the panel is already visible, and is released on hide or on Unbind.
 * Refresh reads everything else from the empire and the wrapper, so it needs a bound empire.
 */
#region Using Directives

using System.Collections.Generic;
using UnityEngine;

using Amplitude;
using Amplitude.Interop;
using Amplitude.Graphics;
using Amplitude.Graphics.Camera;
using Amplitude.Graphics.Content;
using Amplitude.Graphics.Maps;
using Amplitude.Graphics.Overlays;
using Amplitude.Graphics.Paths;
using Amplitude.Graphics.Scene;
using Amplitude.Graphics.Settings;
using Amplitude.Graphics.Walls;
using Amplitude.Mathematics;
using Amplitude.Mathematics.Intersection;
using Amplitude.Unity;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Xml;
using Amplitude.Unity.Xml.Parsers;

#endregion

public class EmpireDescriptionSidePanel : SidePanel
{
    #region Serialized

    public AgePrimitiveImage PortraitImage;
    public AnimatedPortraitDisplay PortraitDisplay;
    public AgeTransform LeaderGroup;
    public AgePrimitiveLabel LeaderLabel;
    public AgePrimitiveLabel FactionLabel;
    public AgePrimitiveLabel AffinityLabel;
    public AgePrimitiveLabel MajorPopulationLabel;
    public Transform FactionTraitItemPrefab;
    public AgeControlScrollView TraitsScrollView;
    public AgeTransform TraitsList;

    #endregion

    /// <summary>
    /// True only after the animated display has been bound to a model; HidePortrait checks it so
    /// Unbind is called only for a display that was bound.
    /// </summary>
    private bool portraitLoaded;

    public Empire InspectedEmpire
    {
        get;
        private set;
    }

    private GuiEmpire GuiEmpire
    {
        get;
        set;
    }

    /// <summary>
    /// While the panel is hidden the portrait is left to OnBeginShow; while visible it is loaded
    /// here because no show event will follow.
    /// </summary>
    public void Bind(Empire empire)
    {
        InspectedEmpire = empire;
        GuiEmpire = new GuiEmpire(InspectedEmpire);
        if (AgeTransform.Visible)
        {
            ShowPortrait();
        }
    }

    public void Unbind()
    {
        // The portrait is released before the wrapper it was loaded from is dropped.
        if (AgeTransform.Visible)
        {
            HidePortrait();
        }
        GuiEmpire = null;
        InspectedEmpire = null;
    }

    protected override void OnBeginShow(bool instant)
    {
        base.OnBeginShow(instant);
        ShowPortrait();
    }

    protected override void OnEndHide()
    {
        base.OnEndHide();
        HidePortrait();
    }

    protected override void Refresh()
    {
        base.Refresh();
        ActiveGovernment activeGovernment = InspectedEmpire.GetAgency<DepartmentOfDomesticAffairs>().Senate.Government;
        GuiGovernment guiGovernment = Gui.GuiWrapperProviderService.GetGuiGovernment(activeGovernment.Definition.Name);
        // The government's leader format is filled with the leader name, using the
        // "%EmpireYouTitle" title.
        this.LeaderLabel.Text = Gui.Localize(guiGovernment.LeaderFormat(activeGovernment), GuiEmpire.GetLeaderName(GuiEmpire.Empire, false, true, false, false, "%EmpireYouTitle"));
        // The group height is the label height plus twice its top margin, e.g. 20 + 2 × 4 = 28.
        this.LeaderGroup.Height = this.LeaderLabel.AgeTransform.Height + 2f * this.LeaderLabel.AgeTransform.PixelMarginTop;
        // The leader tooltip targets the government wrapper and gets the empire as context; the
        // affinity tooltip below gets an empty content and its trait as target.
        AgeTooltip ageTooltip = this.LeaderGroup.AgeTooltip;
        ageTooltip.Class = guiGovernment.TooltipClass;
        ageTooltip.Content = guiGovernment.Name;
        ageTooltip.Target = guiGovernment;
        ageTooltip.Context = InspectedEmpire;

        this.FactionLabel.Text = GuiEmpire.GuiFaction.LocalizedName;
        this.FactionLabel.AgeTransform.AgeTooltip.Content = GuiEmpire.GuiFaction.Description;

        GuiFactionTrait guiFactionTrait = Gui.GuiWrapperProviderService.GetGuiFactionTrait(InspectedEmpire.Faction.Affinity.Name);
        this.AffinityLabel.Text = guiFactionTrait.Title;
        ageTooltip = this.AffinityLabel.AgeTransform.AgeTooltip;
        ageTooltip.Class = guiFactionTrait.TooltipClass;
        ageTooltip.Content = string.Empty;
        ageTooltip.Target = guiFactionTrait;

        GuiPopulationDefinition guiPopulationDefinition = Gui.GuiWrapperProviderService.GetGuiPopulationDefinition(InspectedEmpire.Faction.FindMajorPopulation().Name);
        this.MajorPopulationLabel.Text = guiPopulationDefinition.GetFullTitle(false, true);
        this.MajorPopulationLabel.AgeTransform.AgeTooltip.Content = guiPopulationDefinition.Description;

        List<GuiFactionTrait> activeTraits = this.GuiEmpire.GetActiveTraits();
        // The traits list is resized to the trait count, then each item is filled through the
        // shared faction trait routine, and the scroll view is reset upward.
        this.TraitsList.ReserveChildren(activeTraits.Count, this.FactionTraitItemPrefab, "TraitItem");
        this.TraitsList.RefreshChildrenIList<GuiFactionTrait>(activeTraits, this.RefreshFactionTraitItem);
        this.TraitsScrollView.ResetUp();
        ContentGroup.ArrangeChildren();
        AgeTransform.Height = ContentGroup.Height;
    }

    private void RefreshFactionTraitItem(AgeTransform tableItem, GuiFactionTrait factionTrait, int index)
    {
        GuiFaction.CommonRefreshFactionTrait(tableItem, factionTrait, index, this.AgeTransform);
    }

    /// <summary>
    /// The animated model is preferred: if the display exists and a model loads, it is bound and
    /// the static image is hidden. Otherwise the static leader image is shown and any display is
    /// hidden.
    /// </summary>
    private void ShowPortrait()
    {
        Gui.Assert(this.InspectedEmpire != null);
        Gui.Assert(this.GuiEmpire != null);
        Gui.Assert(this.GuiEmpire.GuiFaction != null);
        this.PortraitImage.Image = this.GuiEmpire.GuiFaction.GetImage(Gui.ImageSize.Leader);
        if (this.PortraitDisplay != null)
        {
            GameObject portraitModel = this.GuiEmpire.GuiFaction.LoadModel(false);
            if (portraitModel != null)
            {
                bool displayBoneTracker = true;
                bool animatedPortrait = true;
                this.PortraitDisplay.Bind(portraitModel, null, displayBoneTracker, animatedPortrait, null, null, null);
                this.PortraitDisplay.AgeTransform.Visible = true;
                this.PortraitImage.AgeTransform.Visible = false;
                this.portraitLoaded = true;
                return;
            }
        }
        this.PortraitImage.AgeTransform.Visible = true;
        if (this.PortraitDisplay != null)
        {
            this.PortraitDisplay.AgeTransform.Visible = false;
        }
    }

    private void HidePortrait()
    {
        if (this.portraitLoaded)
        {
            if (this.PortraitDisplay != null)
            {
                this.PortraitDisplay.Unbind();
            }
            this.portraitLoaded = false;
        }
    }
}
