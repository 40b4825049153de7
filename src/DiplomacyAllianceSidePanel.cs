/*
 * Shows the inspected empire's alliance in a side panel: its name and a member tooltip, the
 * faction pact effects it gets from the other members, and rename and leave buttons. Bind takes
 * the wrapped empire and hooks its alliance (membership and rename events) and its foreign affairs
 * department (faction pact changes). The end-turn service is hooked only between OnBeginShow and
 * OnEndHide, so turn-state changes reach the panel only while it is shown. Each of these handlers
 * just sets Dirty, and Refresh then rebuilds all of the content. Renaming and leaving go through
 * modal dialogs and are posted as orders through the active player controller.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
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

public class DiplomacyAllianceSidePanel : SidePanel
{
    #region Serialized

    public AgeTransform AllianceRenameButton;
    public AgePrimitiveLabel AllianceNameLabel;
    public AgeTooltip AllianceTooltip;
    public AgeTransform FactionPactGroup;
    public GuiEffectMapper FactionPactEffectMapper;
    public AgeTransform LeaveAllianceButton;

    #endregion

    /// <summary>
    /// Character limit passed to the rename dialog.
    /// </summary>
    public const int AllianceNameMaxChars = 32;

    private Alliance privateInspectedAlliance = null;
    private IEndTurnService privateEndTurnService = null;
    private DepartmentOfForeignAffairs privateDepartmentOfForeignAffairs = null;

    public GuiEmpire InspectedGuiEmpire
    {
        get;
        set;
    }

    public Alliance InspectedAlliance
    {
        get
        {
            return this.privateInspectedAlliance;
        }
        // Unhooks the old alliance before the new one is hooked, so a replaced alliance no longer
        // sets Dirty and rebinding never doubles the handlers.
        private set
        {
            if (this.privateInspectedAlliance != null)
            {
                this.privateInspectedAlliance.OnEmpireCollectionChange -= this.Alliance_OnEmpireCollectionChange;
                this.privateInspectedAlliance.OnRename -= this.Alliance_OnRename;
            }
            this.privateInspectedAlliance = value;
            if (this.privateInspectedAlliance != null)
            {
                this.privateInspectedAlliance.OnEmpireCollectionChange += this.Alliance_OnEmpireCollectionChange;
                this.privateInspectedAlliance.OnRename += this.Alliance_OnRename;
            }
        }
    }

    private IEndTurnService EndTurnService
    {
        get
        {
            return this.privateEndTurnService;
        }
        // Subscribed while the panel is shown and cleared in OnEndHide.
        set
        {
            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange -= this.EndTurnService_GameClientStateChange;
            }
            this.privateEndTurnService = value;
            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange += this.EndTurnService_GameClientStateChange;
            }
        }
    }

    private DepartmentOfForeignAffairs DepartmentOfForeignAffairs
    {
        get
        {
            return this.privateDepartmentOfForeignAffairs;
        }
        // Moves the FactionPactCollectionChanged subscription to the new department, so pact
        // changes refresh the active pact list.
        set
        {
            if (this.privateDepartmentOfForeignAffairs != null)
            {
                this.privateDepartmentOfForeignAffairs.FactionPactCollectionChanged -= this.DepartmentOfForeignAffairs_FactionPactCollectionChanged;
            }
            this.privateDepartmentOfForeignAffairs = value;
            if (this.privateDepartmentOfForeignAffairs != null)
            {
                this.privateDepartmentOfForeignAffairs.FactionPactCollectionChanged += this.DepartmentOfForeignAffairs_FactionPactCollectionChanged;
            }
        }
    }

    public void Bind(GuiEmpire inspectedGuiEmpire)
    {
        // The alliance and the department are both read from the wrapped empire, so it must not be
        // null here.
        InspectedGuiEmpire = inspectedGuiEmpire;
        InspectedAlliance = InspectedGuiEmpire.Alliance;
        DepartmentOfForeignAffairs = InspectedGuiEmpire.DepartmentOfForeignAffairs;
    }

    public void Unbind()
    {
        // Clears any pending refresh before the references are nulled.
        Dirty = false;
        DepartmentOfForeignAffairs = null;
        InspectedAlliance = null;
        InspectedGuiEmpire = null;
    }

    protected override void OnBeginShow(bool instant)
    {
        base.OnBeginShow(instant);
        // Turn-state updates are received only while the panel is visible.
        EndTurnService = Services.GetService<IEndTurnService>();
    }

    protected override void OnEndHide()
    {
        // Unsubscribes before the base hide logic runs.
        EndTurnService = null;
        base.OnEndHide();
    }

    protected override void Refresh()
    {
        base.Refresh();
        // Both the empire and its alliance must be present; with either one missing the panel
        // keeps its previous contents.
        if (InspectedGuiEmpire == null)
        {
            Gui.LogWarning("Trying to refresh DiplomacyAllianceSidePanel without any InspectedGuiEmpire");
            return;
        }
        if (InspectedAlliance == null)
        {
            Gui.LogWarning("Trying to refresh DiplomacyAllianceSidePanel without any InspectedAlliance");
            return;
        }
        this.AllianceNameLabel.Text = InspectedAlliance.LocalizedName;
        // The rename button is matched to the label's height after the new name is set.
        this.AllianceRenameButton.Height = this.AllianceNameLabel.AgeTransform.Height;
        string tooltipEmpires = string.Empty;
        // Every member, the inspected empire included, adds a line "\n- " plus its leader name;
        // the inspected empire's line uses "%EmpireYouTitle".
        foreach (AllianceEmpire allianceEmpire in InspectedAlliance)
        {
            GuiEmpire guiEmpire = Gui.GuiWrapperProviderService.GetGuiEmpire(allianceEmpire.Empire);
            tooltipEmpires = tooltipEmpires + "\n- " + guiEmpire.GetLeaderName(InspectedGuiEmpire.Empire, false, true, true, false, "%EmpireYouTitle");
        }
        AllianceTooltip.Content = Gui.Localize("%DiplomacySideAllianceNameDescription", InspectedAlliance.LocalizedName, tooltipEmpires);

        // Refresh active faction pacts
        List<Amplitude.Unity.Gui.SimulationEffect.EffectDescription> activeFactionPacts = new List<Amplitude.Unity.Gui.SimulationEffect.EffectDescription>();
        SimulationEffectParser simulationEffectParser = new SimulationEffectParser();
        foreach (AllianceEmpire allianceEmpire in InspectedAlliance)
        {
            // Skips the inspected empire itself; for each other member, the pact effects are
            // parsed only when the relation exists and has the faction pact ability.
            if (allianceEmpire.Empire.Index != InspectedGuiEmpire.Index)
            {
                DiplomaticRelation diplomaticRelation = InspectedGuiEmpire.DepartmentOfForeignAffairs.GetDiplomaticRelation(allianceEmpire.Empire);
                if (diplomaticRelation != null)
                {
                    DiplomaticAbility diplomaticAbility;
                    if (diplomaticRelation.TryFindDiplomaticAbility(GuiDiplomaticAbility.FactionPactAbilityName, out diplomaticAbility))
                    {
                        GuiDiplomaticAbility guiDiplomaticAbility = new GuiDiplomaticAbility(diplomaticAbility, InspectedGuiEmpire.Empire, allianceEmpire.Empire);
                        simulationEffectParser.ParseDescriptorEffectProvider(guiDiplomaticAbility, ref activeFactionPacts, null, true, false);
                    }
                }
            }
        }
        // With no active pacts the group is hidden; it is arranged in either case before the
        // content group so the panel height follows it.
        if (activeFactionPacts.Count > 0)
        {
            this.FactionPactGroup.Visible = true;
            this.FactionPactEffectMapper.LoadEffects(activeFactionPacts, true, false, true);
        }
        else
        {
            this.FactionPactGroup.Visible = false;
        }
        this.FactionPactGroup.ArrangeChildren();
        ContentGroup.ArrangeChildren();
        this.AgeTransform.Height = ContentGroup.Height;

        // Both buttons are enabled only while the client state is ready, which is checked again
        // each time Refresh runs.
        AllianceRenameButton.Enable = Gui.GuiGameWindowService.IsCurrentClientStateReady();
        LeaveAllianceButton.Enable = Gui.GuiGameWindowService.IsCurrentClientStateReady();
    }

    private void OnRenameCb(GameObject obj = null)
    {
        if (InspectedAlliance == null)
        {
            return;
        }
        Gui.GuiService.RequestNewName(
            Gui.Localize("%AllianceRenameInputDescription", InspectedAlliance.LocalizedName),
            InspectedAlliance.LocalizedName,
            AllianceNameMaxChars, new RenameModalWindow.RenameInputChanged(OnAllianceRenameInputChanged),
            new RenameModalWindow.RenameInputValidated(OnAllianceRenameInputValidated));
    }

    /// <summary>
    /// Only an empty name is rejected, with failure key "RenameEmpty"; length is left to the
    /// dialog's character limit.
    /// </summary>
    private bool OnAllianceRenameInputChanged(string previousName, string newName, ref string failureDescription)
    {
        if (string.IsNullOrEmpty(newName))
        {
            failureDescription = "RenameEmpty";
            return false;
        }
        return true;
    }

    /// <summary>
    /// The new name is sent as an order keyed by the alliance GUID; it is not applied locally.
    /// </summary>
    private void OnAllianceRenameInputValidated(string newName)
    {
        if (InspectedAlliance == null)
        {
            return;
        }
        PlayerController playerController = Gui.GetActivePlayerController();
        OrderChangeAllianceName order = new OrderChangeAllianceName(InspectedAlliance.GUID, newName);
        Ticket ticket;
        playerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(OnOrderComplete));
    }

    /// <summary>
    /// Runs when the rename order's ticket is raised and sets Dirty so the label shows the name
    /// from the alliance.
    /// </summary>
    private void OnOrderComplete(object sender, TicketRaisedEventArgs e)
    {
        this.Dirty = true;
    }

    private void OnLeaveAllianceCb(GameObject obj = null)
    {
        Gui.GuiService.ShowMessage(
            Gui.Localize("%ConfirmLeaveAllianceDescription", InspectedAlliance.LocalizedName),
            MessageBoxType.IMPORTANT,
            new MessageBoxResultEventArgs.EventHandler(OnConfirmLeaveAlliance),
            "%MessageBoxConfirmationTitle", "%MessageBoxValidateTitle", "%MessageBoxCancelTitle");
    }

    /// <summary>
    /// Only an Ok result posts the order; it names ColdWar as the relation state and passes the
    /// active player's empire index.
    /// </summary>
    private void OnConfirmLeaveAlliance(object sender, MessageBoxResultEventArgs e)
    {
        if (e.Result == MessageBoxResult.Ok)
        {
            PlayerController playerController = Gui.GetActivePlayerController();
            Amplitude.Unity.Game.Orders.Order order = new OrderLeaveAlliance(true, true, DiplomaticRelationState.Names.Major.ColdWar, new int[] { playerController.Empire.Index });
            playerController.PostOrder(order);
        }
    }

    private void Alliance_OnEmpireCollectionChange(object sender, CollectionChangeEventArgs e)
    {
        this.Dirty = true;
    }

    private void Alliance_OnRename(object sender, EventArgs e)
    {
        this.Dirty = true;
    }

    private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
    {
        // Only the FinishedAndLocked and Main turn states set Dirty, so the button enabling
        // follows whether the client is ready.
        if (e.GameClientStateType == typeof(GameClientState_Turn_FinishedAndLocked) || e.GameClientStateType == typeof(GameClientState_Turn_Main))
        {
            this.Dirty = true;
        }
    }

    private void DepartmentOfForeignAffairs_FactionPactCollectionChanged(object sender, CollectionChangeEventArgs e)
    {
        this.Dirty = true;
    }
}
