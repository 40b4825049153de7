/*
 * Shows the inspected empire's battle play deck as a row of mini cards. Below the cards it shows a
 * line about the cooldown and cost of changing the deck, and hovering a card shows a full-size
 * preview of it. Bind hands the panel an empire, hooks the empire's refresh event, its treasury
 * resource events and its defense deck events; each of these handlers only sets Dirty, and Refresh
 * rebuilds the slot list, the card table and the text. Load obtains the encounter repository
 * service and sets the preview's animation delay; Unbind and Unload detach the handlers again.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Simulation;
using System;
using System.Collections.Generic;
using UnityEngine;
public class MilitaryPlayCardDeckSidePanel : SidePanel
{
    public Transform MiniPlayCardPrefab;

    public AgeTransform MiniPlayCardsTable;

    public AgePrimitiveLabel Description;

    public AgeTransform OpenDeckPanelButton;

    public Transform TooltipBattlePlayCardPrefab;

    public AgeTransform TooltipBattlePlayCardContainer;

    private Empire privateInspectedEmpire;
    private DepartmentOfTheTreasury departmentOfTheTreasury;
    private DepartmentOfDefense departmentOfDefense;

    private Amplitude.WeakReference<IEncounterRepositoryService> privateEncounterRepositoryService;

    /// <summary>
    /// Created on the first read of TooltipBattlePlayCard and then reused for every hover preview.
    /// </summary>
    private BattlePlayCard tooltipBattlePlayCard;

    /// <summary>
    /// Holds one entry per deck slot, in slot order; Refresh clears and refills it each time so the
    /// table mirrors the current deck.
    /// </summary>
    private List<GuiBattlePlaySlot> deckGuiBattlePlaySlots = new List<GuiBattlePlaySlot>();

    /// <summary>
    /// This setter, and those of the repository service and the two departments, first detach this
    /// panel's handlers from the old value and then attach them to the new one, so reassigning
    /// never leaves a handler behind on an object the panel no longer shows, and assigning null
    /// only detaches.
    /// </summary>
    public Empire InspectedEmpire
    {
        get
        {
            return this.privateInspectedEmpire;
        }
        set
        {
            if (this.InspectedEmpire != null)
            {
                this.InspectedEmpire.Refreshed -= new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
            }
            this.privateInspectedEmpire = value;
            if (this.InspectedEmpire != null)
            {
                this.InspectedEmpire.Refreshed += new SimulationObjectWrapper.PropertiesRefreshedEventHandler(this.Empire_Refreshed);
            }
        }
    }

    public Amplitude.WeakReference<IEncounterRepositoryService> EncounterRepositoryService
    {
        get
        {
            return this.privateEncounterRepositoryService;
        }
        set
        {
            // Subscription goes through the weak reference's Target, so a null reference or a null
            // Target leaves nothing attached.
            if (this.privateEncounterRepositoryService != null && this.privateEncounterRepositoryService.Target != null)
            {
                this.privateEncounterRepositoryService.Target.EncounterRepositoryChange -= new EventHandler<EncounterRepositoryChangeEventArgs>(this.EncounterRepository_EncounterRepositoryChange);
            }
            this.privateEncounterRepositoryService = value;
            if (this.privateEncounterRepositoryService != null && this.privateEncounterRepositoryService.Target != null)
            {
                this.privateEncounterRepositoryService.Target.EncounterRepositoryChange += new EventHandler<EncounterRepositoryChangeEventArgs>(this.EncounterRepository_EncounterRepositoryChange);
            }
        }
    }

    private DepartmentOfTheTreasury DepartmentOfTheTreasury
    {
        get
        {
            return this.departmentOfTheTreasury;
        }
        set
        {
            if (this.departmentOfTheTreasury != null)
            {
                this.departmentOfTheTreasury.ResourcePropertyChange -= new EventHandler<ResourcePropertyChangeEventArgs>(this.DepartmentOfTheTreasury_ResourcePropertyChange);
                this.departmentOfTheTreasury.ResourceCollectionPassEnded -= new EventHandler(this.DepartmentOfTheTreasury_ResourceCollectionPassEnded);
            }
            this.departmentOfTheTreasury = value;
            if (this.departmentOfTheTreasury != null)
            {
                this.departmentOfTheTreasury.ResourcePropertyChange += new EventHandler<ResourcePropertyChangeEventArgs>(this.DepartmentOfTheTreasury_ResourcePropertyChange);
                this.departmentOfTheTreasury.ResourceCollectionPassEnded += new EventHandler(this.DepartmentOfTheTreasury_ResourceCollectionPassEnded);
            }
        }
    }

    private DepartmentOfDefense DepartmentOfDefense
    {
        get
        {
            return this.departmentOfDefense;
        }
        set
        {
            // Both deck handlers sit on objects reached through the department, so they are
            // removed through the old department before it is replaced.
            if (this.departmentOfDefense != null)
            {
                this.departmentOfDefense.PlayDeck.UnlockedSlotsCountChanged -= new EventHandler<EncounterPlayDeckUnlockedSlotsCountChangedEventArgs>(this.PlayDeck_UnlockedSlotsCountChanged);
                this.departmentOfDefense.PlayDeckController.PlayDeckChanged -= new EventHandler<EventArgs>(this.PlayDeckController_PlayDeckChanged);
            }
            this.departmentOfDefense = value;
            if (this.departmentOfDefense != null)
            {
                this.departmentOfDefense.PlayDeck.UnlockedSlotsCountChanged += new EventHandler<EncounterPlayDeckUnlockedSlotsCountChangedEventArgs>(this.PlayDeck_UnlockedSlotsCountChanged);
                this.departmentOfDefense.PlayDeckController.PlayDeckChanged += new EventHandler<EventArgs>(this.PlayDeckController_PlayDeckChanged);
            }
        }
    }

    private BattlePlayCard TooltipBattlePlayCard
    {
        get
        {
            // The preview is instantiated under its container from the prefab and placed at the
            // container's origin, and the container's modifiers are reset so it starts from its
            // initial state.
            if (this.tooltipBattlePlayCard == null)
            {
                this.tooltipBattlePlayCard = this.TooltipBattlePlayCardContainer.InstantiateChild<BattlePlayCard>(this.TooltipBattlePlayCardPrefab, "TooltipPlayCard");
                this.tooltipBattlePlayCard.AgeTransform.X = 0f;
                this.tooltipBattlePlayCard.AgeTransform.Y = 0f;
                this.TooltipBattlePlayCardContainer.ResetAllModifiers(true, false, true);
            }
            return this.tooltipBattlePlayCard;
        }
    }

    public override void Load()
    {
        base.Load();
        // Assigning through the property subscribes to repository changes; Unload assigns null to
        // remove that subscription again.
        this.EncounterRepositoryService = Amplitude.Unity.Framework.Services.GetServiceWeakRef<IEncounterRepositoryService>();
        // When the GUI service provides a tooltip delay, every item of the preview container's
        // first modifier set takes it as its start delay, so the card preview appears with the
        // same delay as ordinary tooltips.
        IGuiTooltipDelayProvider guiTooltipDelayProvider = Gui.GuiService as IGuiTooltipDelayProvider;
        if (guiTooltipDelayProvider != null)
        {
            for (int i = 0; i < this.TooltipBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems.Length; i++)
            {
                AgeModifierItem ageModifierItem = this.TooltipBattlePlayCardContainer.AgeFirstModifierSet.ModifierItems[i];
                ageModifierItem.StartDelay = guiTooltipDelayProvider.TooltipDelay;
            }
        }
    }

    public override void Unload()
    {
        // Detaches the repository handler before the base unload runs.
        this.EncounterRepositoryService = null;
        base.Unload();
    }

    public void Bind(Empire inspectedEmpire)
    {
        // InspectedEmpire is set first because the two agency lookups read it back;
        // inspectedEmpire must not be null, since GetAgency is called on it.
        this.InspectedEmpire = inspectedEmpire;
        this.DepartmentOfTheTreasury = this.InspectedEmpire.GetAgency<DepartmentOfTheTreasury>();
        this.DepartmentOfDefense = this.InspectedEmpire.GetAgency<DepartmentOfDefense>();
        // Forces a rebuild for the new empire even if none of its events fire.
        this.Dirty = true;
    }

    public void Unbind()
    {
        this.DepartmentOfTheTreasury = null;
        this.DepartmentOfDefense = null;
        this.InspectedEmpire = null;
    }

    protected override void Refresh()
    {
        base.Refresh();
        if (this.InspectedEmpire == null)
        {
            Gui.LogWarning("Trying to refresh MilitaryPlayCardDeckSidePanel without any InspectedEmpire");
            return;
        }

        // Each deck slot becomes one GuiBattlePlaySlot: a filled slot wraps the card of its play,
        // and a slot in any other state carries only that state. For example, five slots with two
        // filled give five entries, two with cards and three with states only.
        this.deckGuiBattlePlaySlots.Clear();
        for (int i = 0; i < this.DepartmentOfDefense.PlayDeck.Slots.Length; i++)
        {
            EncounterPlayDeckSlot encounterPlayDeckSlot = this.DepartmentOfDefense.PlayDeck.Slots[i];
            if (encounterPlayDeckSlot.State == EncounterPlayDeckSlot.SlotState.Filled)
            {
                this.deckGuiBattlePlaySlots.Add(new GuiBattlePlaySlot(Gui.GuiWrapperProviderService.GetGuiBattlePlayCard(encounterPlayDeckSlot.Play)));
            }
            else
            {
                this.deckGuiBattlePlaySlots.Add(new GuiBattlePlaySlot(encounterPlayDeckSlot.State));
            }
        }

        // Reserves exactly one mini card child per entry, binds each one with its index through
        // BindDeckBattlePlayCard, then lays the row out.
        this.MiniPlayCardsTable.ReserveChildren(this.deckGuiBattlePlaySlots.Count, this.MiniPlayCardPrefab, "DeckPlayCardMini");
        this.MiniPlayCardsTable.RefreshChildrenIList<GuiBattlePlaySlot>(this.deckGuiBattlePlaySlots, new AgeTransform.RefreshTableItem<GuiBattlePlaySlot>(this.BindDeckBattlePlayCard));
        this.MiniPlayCardsTable.ArrangeChildren(false);

        // The property value is cast to int, so any fraction is dropped toward zero.
        int remainingTurns = (int)this.InspectedEmpire.GetPropertyValue(SimulationProperties.Empire.PlayDeckChangeCostRemainingTurns);
        string costText = Gui.FormatCosts(this.InspectedEmpire.GetAgency<DepartmentOfDefense>().PlayDeck.Costs, this.InspectedEmpire, null, Gui.Rounding.None);
        // The no-cooldown text is used when no turns remain or when the deck costs format to
        // nothing. Otherwise, for example with 3 turns left and a formatted cost, the cooldown
        // text gets "3" and that cost string as its two arguments.
        if (remainingTurns == 0 || string.IsNullOrEmpty(costText))
        {
            this.Description.Text = Gui.Localize("%MilitarySidePlayCardNoCooldownDescription");
        }
        else
        {
            this.Description.Text = Gui.Localize("%MilitarySidePlayCardCooldownDescription", new object[]
            {
                remainingTurns.ToString(),
                costText
            });
        }
        this.OpenDeckPanelButton.AgeTooltip.Content = Gui.Localize("%MilitarySidePlayCardOpenDeckPanelDescription");
        // The panel height follows the content group after the group is rearranged, so the side
        // panel grows or shrinks with the card row and the description.
        this.ContentGroup.ArrangeChildren(false);
        base.AgeTransform.Height = this.ContentGroup.Height;
    }

    private void BindDeckBattlePlayCard(AgeTransform tableItem, GuiBattlePlaySlot guiBattlePlaySlot, int index)
    {
        // Table items without a BattlePlayCard component are left untouched.
        BattlePlayCard component = tableItem.GetComponent<BattlePlayCard>();
        if (component != null)
        {
            component.Bind(null, guiBattlePlaySlot, Gui.PlayerEmpire, false, true, index, null, null, null);
            // Points the card's drag area mouse-enter and mouse-leave objects at this panel's game
            // object, where the hover callbacks below are defined.
            component.MyDraggableItem.DragArea.OnMouseEnterObject = base.gameObject;
            component.MyDraggableItem.DragArea.OnMouseLeaveObject = base.gameObject;
        }
    }

    private void OnOpenDeckPanelCb(GameObject obj = null)
    {
        Gui.GuiService.ShowWindow<PlayCardDeckModalWindow>(false);
    }

    private void OnMouseEnterPlayCb(GameObject obj = null)
    {
        BattlePlayCard component = obj.GetComponent<BattlePlayCard>();
        // Only a hovered card whose slot is filled gets a preview; slots in any other state show
        // nothing.
        if (component != null && component.GuiBattlePlaySlot.Status == EncounterPlayDeckSlot.SlotState.Filled)
        {
            // The preview copies the hovered card's slot, empire, index, opposing empire and
            // flotilla setups, and shows its toggle in the off state.
            this.TooltipBattlePlayCard.Bind(null, component.GuiBattlePlaySlot, component.Empire, false, false, component.Index, null, component.OpposingEmpire, component.FlotillaSetups);
            this.TooltipBattlePlayCard.Toggle.Visible = true;
            this.TooltipBattlePlayCard.Toggle.State = false;
            // The modifiers are reset before they are started so the preview animation runs from
            // its beginning on every hover, and the container is moved to the hovered card's X so
            // the preview lines up with that card.
            this.TooltipBattlePlayCardContainer.ResetAllModifiers(true, false, true);
            this.TooltipBattlePlayCardContainer.X = component.AgeTransform.X;
            this.TooltipBattlePlayCardContainer.StartAllModifiers(true, false);
        }
    }

    private void OnMouseLeavePlayCb(GameObject obj = null)
    {
        // Only a bound preview is unbound and has its modifiers started with false, so a leave
        // without a matching enter does nothing.
        if (this.TooltipBattlePlayCard != null && this.TooltipBattlePlayCard.IsBound)
        {
            this.TooltipBattlePlayCard.Unbind();
            this.TooltipBattlePlayCardContainer.StartAllModifiers(false, false);
        }
    }

    /// <summary>
    /// This handler and all the handlers below only set Dirty; none of them redraws the panel
    /// directly.
    /// </summary>
    private void Empire_Refreshed(object sender)
    {
        this.Dirty = true;
    }

    private void EncounterRepository_EncounterRepositoryChange(object sender, EncounterRepositoryChangeEventArgs e)
    {
        this.Dirty = true;
    }

    private void DepartmentOfTheTreasury_ResourcePropertyChange(object sender, ResourcePropertyChangeEventArgs e)
    {
        this.Dirty = true;
    }

    private void DepartmentOfTheTreasury_ResourceCollectionPassEnded(object sender, EventArgs e)
    {
        this.Dirty = true;
    }

    private void PlayDeck_UnlockedSlotsCountChanged(object sender, EncounterPlayDeckUnlockedSlotsCountChangedEventArgs e)
    {
        this.Dirty = true;
    }

    private void PlayDeckController_PlayDeckChanged(object sender, EventArgs e)
    {
        this.Dirty = true;
    }
}
