/*
 * Runs the military screen, which lists the inspected empire's non-automated fleets in a table,
 * shows the ships of the selected fleet, lists the editable ship designs, and shows a design
 * overview for a single selected ship or design. When it receives a player empire, it binds that
 * empire's defense, treasury and science departments; their property setters subscribe handlers
 * that mark the screen Dirty, and Refresh then rebuilds the table and enables the buttons. The
 * selected table line sets SelectedFleet and the one-element SelectedGarrisons list, and each
 * change is announced through SelectedGarrisonsCollectionChanged. Player actions become orders
 * posted to the player controller. Load must run before OnBeginShow, which also needs a bound
 * defense department, and every show is paired with OnEndHide, which detaches the handlers
 * attached on show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Gui;
using Amplitude.Unity.View;
using UnityEngine;

/// <summary>
/// Serves as the IGuiGarrisonsHandler of its ships list panel (assigned in Load), and reports
/// access through IsAccessible and InaccessibilityFailureInfo for IGameplayLockedScreen.
/// </summary>
public class MilitaryScreen : GuiScreen, IGuiGarrisonsHandler, IGameplayLockedScreen
{
	#region Events

	/// <summary>
	/// Raised with Add when a table line becomes the selection, and with Remove when that selection
	/// is replaced, hidden or disbanded.
	/// </summary>
	public event CollectionChangeEventHandler SelectedGarrisonsCollectionChanged;

	#endregion



	#region Constants

	/// <summary>
	/// Maximum length passed to the rename dialog for a fleet name.
	/// </summary>
	public const int MaxChars = 32;

	#endregion



	#region Fields

	/// <summary>
	/// Localization key shown as the disband button tooltip, either alone or as the base text of a
	/// formatted failure reason.
	/// </summary>
	public static StaticString DisbandButtonDescription = "%MilitaryDisbandFleetDescription";

	public static StaticString FailureNoFleetSelected = "NoFleetSelected";

	public Transform MilitaryManPowerSidePanelPrefab;

	public Transform MilitaryPlayCardDeckSidePanelPrefab;

	public GuiTable FleetsTable;

	public MilitaryShipsListPanel ShipsListPanel;

	public ShipDesignsListPanel ShipDesignsPanel;

	public ShipDesignOverviewPanel ShipDesignOverviewPanel;

	public AgeControlButton RenameFleetButton;

	public AgeControlButton RetrofitFleetButton;

	public AgeControlButton DisbandFleetButton;

	public AgeTransform FleetButtonsGroup;

	public AgeTransform ShipButtonsGroup;

	public AgeTransform ShipDesignButtonsGroup;

	private MilitaryManPowerSidePanel militaryManPowerSidePanel;

	private MilitaryPlayCardDeckSidePanel militaryPlayCardDeckSidePanel;

	/// <summary>
	/// Captured from the defense department in OnBeginShow and set to null in OnEndHide; Refresh
	/// iterates it, so a refresh needs the screen to have been shown first.
	/// </summary>
	private ReadOnlyCollection<Fleet> fleets;

	private DepartmentOfDefense privateDepartmentOfDefense;

	private DepartmentOfTheTreasury privateDepartmentOfTheTreasury;

	private DepartmentOfScience privateDepartmentOfScience;

	private TableGuiElement tableGuiElement;

	private IEndTurnService privateEndTurnService;

	#endregion



	#region Properties

	/// <summary>
	/// Set only by OnPlayerEmpireChanged; null until a player empire has been received.
	/// </summary>
	public Empire InspectedEmpire
	{
		get;
		private set;
	}

	/// <summary>
	/// Fleet of the last selected table line; reset to null on hide, on disband and when the fleet
	/// leaves the defense department's collection.
	/// </summary>
	public Fleet SelectedFleet
	{
		get;
		private set;
	}

	/// <summary>
	/// Rebuilt by BuildListOfGuiShipDesigns on every show and on every change to the ship designs.
	/// </summary>
	public List<GuiShipDesign> GuiShipDesigns
	{
		get;
		private set;
	}

	/// <summary>
	/// Fleets shown in the table, in the same order as its rows, because Refresh fills both from
	/// the same loop.
	/// </summary>
	public List<Garrison> Garrisons
	{
		get;
		private set;
	}

	/// <summary>
	/// In the shown code it holds at most one element, since OnLineSelection clears it before
	/// adding the selected fleet.
	/// </summary>
	public List<Garrison> SelectedGarrisons
	{
		get;
		private set;
	}

	/// <summary>
	/// Reads the defense department, so it requires an empire to have been bound first.
	/// </summary>
	public bool IsAccessible
	{
		get
		{
			return this.DepartmentOfDefense.MilitaryScreenGameplayUnlocked;
		}
	}

	public FailureInfo InaccessibilityFailureInfo
	{
		get
		{
			return new FailureInfo(FailureFlags.MissingMilitaryTech, DepartmentOfDefense.MilitaryGameplayUnlockDescriptorName);
		}
	}

	private DepartmentOfDefense DepartmentOfDefense
	{
		get
		{
			return this.privateDepartmentOfDefense;
		}
		// Handlers are removed from the previous department before the swap, so rebinding to
		// another empire never leaves this screen listening to the old department or subscribed
		// twice to the new one; the three setters below follow the same pattern.
		set
		{
			if (this.privateDepartmentOfDefense != null)
			{
				this.privateDepartmentOfDefense.FleetsCollectionChange -= this.DepartmentOfDefense_FleetsCollectionChange;
				this.privateDepartmentOfDefense.ShipDesignsCollectionChange -= this.DepartmentOfDefense_ShipDesignsCollectionChange;
				this.privateDepartmentOfDefense.ShipsRetrofitted -= this.DepartmentOfDefense_ShipsRetrofitted;
			}
			this.privateDepartmentOfDefense = value;
			if (this.privateDepartmentOfDefense != null)
			{
				this.privateDepartmentOfDefense.FleetsCollectionChange += this.DepartmentOfDefense_FleetsCollectionChange;
				this.privateDepartmentOfDefense.ShipDesignsCollectionChange += this.DepartmentOfDefense_ShipDesignsCollectionChange;
				this.privateDepartmentOfDefense.ShipsRetrofitted += this.DepartmentOfDefense_ShipsRetrofitted;
			}
		}
	}

	private DepartmentOfTheTreasury DepartmentOfTheTreasury
	{
		get
		{
			return this.privateDepartmentOfTheTreasury;
		}
		set
		{
			if (this.privateDepartmentOfTheTreasury != null)
			{
				this.privateDepartmentOfTheTreasury.ResourcePropertyChange -= this.DepartmentOfTheTreasury_ResourcePropertyChange;
				this.privateDepartmentOfTheTreasury.ResourceCollectionPassEnded -= this.DepartmentOfTheTreasury_ResourceCollectionPassEnded;
			}
			this.privateDepartmentOfTheTreasury = value;
			if (this.privateDepartmentOfTheTreasury != null)
			{
				this.privateDepartmentOfTheTreasury.ResourcePropertyChange += this.DepartmentOfTheTreasury_ResourcePropertyChange;
				this.privateDepartmentOfTheTreasury.ResourceCollectionPassEnded += this.DepartmentOfTheTreasury_ResourceCollectionPassEnded;
			}
		}
	}

	private DepartmentOfScience DepartmentOfScience
	{
		get
		{
			return this.privateDepartmentOfScience;
		}
		set
		{
			if (this.privateDepartmentOfScience != null)
			{
				this.privateDepartmentOfScience.TechnologyUnlocked -= new DepartmentOfScience.TechnologyUnlockedEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
			}
			this.privateDepartmentOfScience = value;
			if (this.privateDepartmentOfScience != null)
			{
				this.privateDepartmentOfScience.TechnologyUnlocked += new DepartmentOfScience.TechnologyUnlockedEventHandler(this.DepartmentOfScience_TechnologyUnlocked);
			}
		}
	}

	/// <summary>
	/// Assigned in OnBeginShow and cleared in OnEndHide, so client state changes reach the screen
	/// only while it is visible.
	/// </summary>
	private IEndTurnService EndTurnService
	{
		get
		{
			return this.privateEndTurnService;
		}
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

	#endregion



	#region Loading Methods

	/// <summary>
	/// Loads the base screen first, then registers the two side panels and creates the selection
	/// lists and the fleet table binding that Refresh and OnEndHide rely on.
	/// </summary>
	protected override IEnumerator Load()
	{
		yield return base.Load();
		this.militaryManPowerSidePanel = this.sidePanelsWindow.AddSidePanel<MilitaryManPowerSidePanel>(this.MilitaryManPowerSidePanelPrefab);
		this.militaryPlayCardDeckSidePanel = this.sidePanelsWindow.AddSidePanel<MilitaryPlayCardDeckSidePanel>(this.MilitaryPlayCardDeckSidePanelPrefab);
		// Waits one frame between adding the side panels and building the rest of the screen.
		yield return null;
		this.Garrisons = new List<Garrison>();
		this.SelectedGarrisons = new List<Garrison>();
		this.tableGuiElement = Gui.GetGuiElement("FleetListTable") as TableGuiElement;
		Gui.AssertNotNull(this.tableGuiElement);
		this.FleetsTable.Bind(this.gameObject, this.tableGuiElement, true, true, true, false);
		// The panel gets its handler before Load so that it has it from the start.
		this.ShipsListPanel.GuiGarrisonsHandler = this;
		this.ShipsListPanel.Load();
		// Sub-panels are loaded but hidden at once; they only appear through a later selection or
		// show.
		this.ShipsListPanel.Hide(true);
		this.GuiShipDesigns = new List<GuiShipDesign>();
		this.ShipDesignsPanel.Load();
		this.ShipDesignsPanel.Hide(true);
		this.ShipDesignOverviewPanel.Load();
		this.ShipDesignOverviewPanel.Hide(true);
		GuiButtonAligner[] buttonAligners = base.GetComponentsInChildren<GuiButtonAligner>();
		for (int i = 0; i < buttonAligners.Length; i++)
		{
			GuiButtonAligner guiButtonAligner = buttonAligners[i];
			guiButtonAligner.Align();
		}
		yield break;
	}

	/// <summary>
	/// Tears down in roughly the reverse order of Load, releasing the table binding, the
	/// sub-panels, the side panels and the lists.
	/// </summary>
	protected override void Unload()
	{
		this.FleetsTable.Unbind();
		this.tableGuiElement = null;
		this.ShipsListPanel.Unload();
		this.GuiShipDesigns = null;
		this.ShipDesignsPanel.Unload();
		this.ShipDesignOverviewPanel.Unload();
		this.sidePanelsWindow.RemoveSidePanel(this.militaryManPowerSidePanel);
		this.sidePanelsWindow.RemoveSidePanel(this.militaryPlayCardDeckSidePanel);
		this.militaryManPowerSidePanel = null;
		this.militaryPlayCardDeckSidePanel = null;
		this.Garrisons.Clear();
		this.Garrisons = null;
		this.SelectedGarrisons.Clear();
		this.SelectedGarrisons = null;
		base.Unload();
	}

	protected override IEnumerator OnGameCreated()
	{
		yield return base.OnGameCreated();
		yield return this.ShipDesignOverviewPanel.OnGameCreated();
		yield break;
	}

	protected override void OnGameReleasing()
	{
		base.OnGameReleasing();
		this.ShipDesignOverviewPanel.OnGameReleasing();
	}

	#endregion



	#region Hiding Methods

	protected override void OnBeginShow(bool instant)
	{
		base.OnBeginShow(instant);
		// Dereferences the defense department directly, so an empire must already be bound.
		this.fleets = this.privateDepartmentOfDefense.Fleets;
		this.FleetsTable.BeginShow();
		// Paired with the removal in OnEndHide; show and hide must alternate, or the handler would
		// be attached twice.
		this.ShipsListPanel.OnShipSelectionChanged += new EventHandler(this.ShipsListPanel_OnShipSelectionChanged);
		this.BuildListOfGuiShipDesigns();
		// The design selection is reset before the handler is attached, so this screen's handler
		// does not run for the reset.
		this.ShipDesignsPanel.SelectedGuiShipDesign = null;
		this.ShipDesignsPanel.OnShipDesignSelectionChanged += new EventHandler(this.ShipDesignsPanel_OnShipDesignSelectionChanged);
		this.ShipDesignsPanel.Show();
		GuiButtonAligner[] buttonAligners = base.GetComponentsInChildren<GuiButtonAligner>();
		for (int i = 0; i < buttonAligners.Length; i++)
		{
			GuiButtonAligner guiButtonAligner = buttonAligners[i];
			guiButtonAligner.Align();
		}
		this.sidePanelsWindow.ShowSidePanel(this.militaryManPowerSidePanel);
		this.sidePanelsWindow.ShowSidePanel(this.militaryPlayCardDeckSidePanel);
		this.sidePanelsWindow.ShowTransition();
		this.EndTurnService = Services.GetService<IEndTurnService>();
		// Schedules a Refresh, which builds the fleet table from the fleets captured above.
		base.Dirty = true;
	}

	protected override void OnBeginHide(bool instant)
	{
		base.OnBeginHide(instant);
		this.FleetsTable.BeginHide();
		this.sidePanelsWindow.HideSidePanel(this.militaryManPowerSidePanel);
		this.sidePanelsWindow.HideSidePanel(this.militaryPlayCardDeckSidePanel);
	}

	/// <summary>
	/// Releases the state set up in OnBeginShow: the end-turn subscription, the captured fleets,
	/// the selection and the panel handlers.
	/// </summary>
	protected override void OnEndHide()
	{
		this.EndTurnService = null;
		this.FleetsTable.EndHide();
		this.fleets = null;
		this.SelectedFleet = null;
		// Only a non-empty selection is announced as removed; with an empty list, listeners
		// receive no event.
		if (this.SelectedGarrisons.Count == 1)
		{
			Garrison element = this.SelectedGarrisons[0];
			this.SelectedGarrisons.Clear();
			this.OnSelectedGarrisonsCollectionChanged(CollectionChangeAction.Remove, element);
		}
		this.ShipsListPanel.OnShipSelectionChanged -= new EventHandler(this.ShipsListPanel_OnShipSelectionChanged);
		this.ShipsListPanel.Hide();
		this.ShipDesignsPanel.OnShipDesignSelectionChanged -= new EventHandler(this.ShipDesignsPanel_OnShipDesignSelectionChanged);
		this.ShipDesignsPanel.Hide();
		// Clearing Dirty, then hiding and unbinding, is the same sequence the selection handlers
		// use to dismiss the overview.
		this.ShipDesignOverviewPanel.Dirty = false;
		this.ShipDesignOverviewPanel.Hide();
		this.ShipDesignOverviewPanel.Unbind();
		base.OnEndHide();
	}

	#endregion



	#region Refreshing Methods

	/// <summary>
	/// Rebuilds Garrisons and the table rows together and skips automated fleets; for example,
	/// three fleets of which one is automated give two rows and a Garrisons count of two.
	/// </summary>
	protected override void Refresh()
	{
		base.Refresh();
		this.Garrisons.Clear();
		List<object> guiGarrisons = new List<object>();
		foreach (Fleet fleet in this.fleets)
		{
			if (!fleet.IsAutomated)
			{
				GuiGarrison guiGarrison = new GuiGarrison(fleet);
				guiGarrisons.Add(guiGarrison);
				this.Garrisons.Add(fleet);
			}
		}
		this.FleetsTable.Refresh(guiGarrisons, null, null);
		this.RefreshFleetButtons();
		this.ShipsListPanel.Dirty = true;
		this.ShipDesignsPanel.Dirty = true;
		// The overview is refreshed only while visible, because it is bound only after a ship or
		// design is selected.
		if (this.ShipDesignOverviewPanel.Shown)
		{
			this.ShipDesignOverviewPanel.Dirty = true;
		}
		this.sidePanelsWindow.RefreshVisibleSidePanelsNow();
		// The three button groups are enabled only when the game window service reports that the
		// current client state is ready.
		this.FleetButtonsGroup.Enable = Gui.GuiGameWindowService.IsCurrentClientStateReady();
		this.ShipButtonsGroup.Enable = Gui.GuiGameWindowService.IsCurrentClientStateReady();
		this.ShipDesignButtonsGroup.Enable = Gui.GuiGameWindowService.IsCurrentClientStateReady();
	}

	#endregion



	/// <summary>
	/// Assigning the departments through their properties subscribes this screen to their events.
	/// </summary>
	private void BindInspectedEmpire()
	{
		this.DepartmentOfDefense = this.InspectedEmpire.GetAgency<DepartmentOfDefense>();
		this.DepartmentOfTheTreasury = this.InspectedEmpire.GetAgency<DepartmentOfTheTreasury>();
		this.DepartmentOfScience = this.InspectedEmpire.GetAgency<DepartmentOfScience>();
		this.ShipDesignsPanel.Bind(this.InspectedEmpire, this);
		this.militaryManPowerSidePanel.Bind(this.InspectedEmpire);
		this.militaryPlayCardDeckSidePanel.Bind(this.InspectedEmpire);
	}

	/// <summary>
	/// Unbinds the panels first and then clears the departments, which unsubscribes their handlers.
	/// </summary>
	private void UnbindInspectedEmpire()
	{
		this.militaryPlayCardDeckSidePanel.Unbind();
		this.militaryManPowerSidePanel.Unbind();
		this.ShipDesignsPanel.Unbind();
		this.DepartmentOfDefense = null;
		this.DepartmentOfTheTreasury = null;
		this.DepartmentOfScience = null;
	}

	/// <summary>
	/// A null empire only unbinds; the screen is then not marked Dirty.
	/// </summary>
	private void OnPlayerEmpireChanged(Empire playerEmpire)
	{
		if (this.InspectedEmpire != null)
		{
			this.UnbindInspectedEmpire();
		}
		this.InspectedEmpire = playerEmpire;
		if (this.InspectedEmpire != null)
		{
			this.BindInspectedEmpire();
			this.Dirty = true;
		}
	}

	/// <summary>
	/// Keeps only the available designs that the inspected empire can edit, wraps each one with no
	/// ship attached, and sorts them with GuiShipDesign's own ordering.
	/// </summary>
	private void BuildListOfGuiShipDesigns()
	{
		this.GuiShipDesigns.Clear();
		for (int i = 0; i < this.DepartmentOfDefense.AvailableShipDesigns.Count; i++)
		{
			ShipDesign shipDesign = this.DepartmentOfDefense.AvailableShipDesigns[i];
			if (shipDesign.CanBeEditedBy(this.InspectedEmpire))
			{
				GuiShipDesign guiShipDesign = new GuiShipDesign(shipDesign);
				guiShipDesign.Ship = null;
				this.GuiShipDesigns.Add(guiShipDesign);
			}
		}
		this.GuiShipDesigns.Sort();
	}

	/// <summary>
	/// Sets the rename, retrofit and disband buttons from the current selection.
	/// </summary>
	private void RefreshFleetButtons()
	{
		this.RenameFleetButton.Enable = (this.SelectedFleet != null);
		if (this.SelectedFleet != null)
		{
			ShipsManagementPanel.RefreshRetrofitButton(this.RetrofitFleetButton, this.SelectedFleet.Ships);
		}
		else
		{
			// An empty list is passed instead of null when no fleet is selected.
			ShipsManagementPanel.RefreshRetrofitButton(this.RetrofitFleetButton, new List<Ship>());
		}
		// Three outcomes: the department allows disbanding, so the button is enabled with the
		// plain description; it refuses, so the button is disabled and the refusal reason is
		// formatted into the tooltip; or there is no fleet or no department, so the button is
		// disabled with a no-fleet-selected reason.
		if (this.SelectedFleet != null && this.privateDepartmentOfDefense != null)
		{
			FailureInfo failureInfo;
			if (this.privateDepartmentOfDefense.CanDisbandFleet(this.SelectedFleet, out failureInfo))
			{
				this.DisbandFleetButton.Enable = true;
				this.DisbandFleetButton.AgeTransform.AgeTooltip.Content = MilitaryScreen.DisbandButtonDescription;
			}
			else
			{
				this.DisbandFleetButton.Enable = false;
				this.DisbandFleetButton.AgeTransform.AgeTooltip.Content = Gui.FormatFailureInfo(MilitaryScreen.DisbandButtonDescription, failureInfo, Gui.Rounding.None);
			}
		}
		else
		{
			this.DisbandFleetButton.Enable = false;
			FailureInfo failureInfo = new FailureInfo(FailureFlags.NoFleetSelected);
			this.DisbandFleetButton.AgeTransform.AgeTooltip.Content = Gui.FormatFailureInfo(MilitaryScreen.DisbandButtonDescription, failureInfo, Gui.Rounding.None);
		}
	}

	#region Fleets callbacks

	/// <summary>
	/// Announces the removal of the previous fleet before announcing the new one, so listeners see
	/// a replacement and not two selections at once.
	/// </summary>
	private void OnLineSelection(GuiTableLine line)
	{
		if (this.SelectedFleet != null)
		{
			this.OnSelectedGarrisonsCollectionChanged(CollectionChangeAction.Remove, this.SelectedFleet);
		}
		// Row data is the GuiGarrison created for that fleet in Refresh.
		this.SelectedFleet = (line.Data as GuiGarrison).Fleet;
		this.RefreshFleetButtons();
		this.SelectedGarrisons.Clear();
		this.SelectedGarrisons.Add(this.SelectedFleet);
		this.OnSelectedGarrisonsCollectionChanged(CollectionChangeAction.Add, this.SelectedFleet);
		this.ShipsListPanel.Show();
		Type clickedCellType = null;
		if (line.ClickedCell != null)
		{
			clickedCellType = line.ClickedCell.GetType();
		}
		// A click in the assigned-hero cell opens hero selection when the fleet has no hero, with
		// OnConfirmHeroAssignment as the callback, and opens hero inspection when it has one.
		if (clickedCellType != null && clickedCellType == typeof(GuiTableCellAssignedHero) && this.SelectedFleet != null)
		{
			Hero assignedHero = this.SelectedFleet.AssignedHero;
			if (assignedHero == null)
			{
				HeroSelectionModalWindow window = Gui.GuiService.GetWindow<HeroSelectionModalWindow>(true);
				window.Delegate = new HeroSelectionModalWindow.SelectionDelegate(this.OnConfirmHeroAssignment);
				window.Assignation = this.SelectedFleet;
				Gui.GuiService.ShowWindow(window, false);
			}
			else
			{
				HeroInspectionModalWindow inspectionWindow = Gui.GuiService.GetWindow<HeroInspectionModalWindow>(true);
				inspectionWindow.Bind(assignedHero);
				Gui.GuiService.ShowWindow(inspectionWindow, false);
			}
		}
	}

	/// <summary>
	/// Looks for the fleet's galaxy view object in two places: first a visible docking slot that
	/// holds the fleet, using the slot as the cursor target; failing that, the visible galaxy
	/// fleets, using the fleet's own cursor target.
	/// </summary>
	private void OnLineDoubleClick(GuiTableLine line)
	{
		if (this.SelectedFleet != null)
		{
			CursorTarget cursorTarget = null;
			GalaxyFleet galaxyFleet = null;
			IVisibleDockingSlotRepositoryService dockingSlotService = Services.GetService<IVisibleDockingSlotRepositoryService>();
			if (dockingSlotService != null)
			{
				DockingSlotCursorTarget dockingSlotWithFleet = dockingSlotService.GetDockingSlotWithFleet(this.SelectedFleet);
				if (dockingSlotWithFleet != null)
				{
					cursorTarget = dockingSlotWithFleet;
					for (int i = 0; i < dockingSlotWithFleet.GalaxyFleets.Count; i++)
					{
						if (dockingSlotWithFleet.GalaxyFleets[i].Fleet == this.SelectedFleet)
						{
							galaxyFleet = dockingSlotWithFleet.GalaxyFleets[i];
							break;
						}
					}
				}
			}
			if (cursorTarget == null || galaxyFleet == null)
			{
				IVisibleGalaxyFleetRepositoryService galaxyFleetService = Services.GetService<IVisibleGalaxyFleetRepositoryService>();
				if (galaxyFleetService != null)
				{
					for (int j = 0; j < galaxyFleetService.GalaxyFleets.Count; j++)
					{
						if (galaxyFleetService.GalaxyFleets[j].Fleet == this.SelectedFleet)
						{
							galaxyFleet = galaxyFleetService.GalaxyFleets[j];
							cursorTarget = galaxyFleet.CursorTarget;
							break;
						}
					}
				}
			}
			// The cursor is selected and switched to the garrison cursor only when both lookups
			// succeeded; the galaxy view request below happens in either case.
			if (galaxyFleet != null && cursorTarget != null)
			{
				ICursorService cursorService = Services.GetService<ICursorService>();
				Gui.AssertNotNull(cursorService);
				cursorService.Select(cursorTarget);
				cursorService.ChangeCursor(typeof(GalaxyGarrisonCursor), new object[]
				{
					galaxyFleet
				});
			}
			Gui.GuiGameWindowService.RequestGalaxyOverviewViewLevel(this.SelectedFleet);
		}
	}

	private void OnRenameFleetCb()
	{
		if (this.SelectedFleet != null)
		{
			// OnFleetRenameInputChanged validates each edit, and OnFleetRenameInputValidated posts
			// the accepted name.
			Gui.GuiService.RequestNewName(Gui.Localize("%MilitaryRenameFleetInputDescription", this.SelectedFleet.LocalizedName), this.SelectedFleet.LocalizedName, MilitaryScreen.MaxChars, new RenameModalWindow.RenameInputChanged(this.OnFleetRenameInputChanged), new RenameModalWindow.RenameInputValidated(this.OnFleetRenameInputValidated));
		}
	}

	private void OnRetrofitFleetCb()
	{
		List<Ship> ships = this.SelectedFleet.Ships;
		// Posts a retrofit order for all ships of the selected fleet, using the player empire's
		// index, with no ticket callback.
		Order order = new OrderRetrofitShips(Gui.PlayerEmpire.Index, ships);
		Gui.PlayerEmpire.PlayerControllers.Client.PostOrder(order);
	}

	private void OnDisbandFleetCb()
	{
		Gui.AssertNotNull(this.SelectedFleet);
		// Only asks for confirmation; the disband order is posted in OnDisbandFleetConfirmation.
		Gui.GuiService.ShowMessage(Gui.Localize("%MilitaryConfirmDisbandFleetDescription", Gui.Localize(this.SelectedFleet.LocalizedName)), MessageBoxType.IMPORTANT, new MessageBoxResultEventArgs.EventHandler(this.OnDisbandFleetConfirmation), "%MessageBoxConfirmationTitle", "%MessageBoxValidateTitle", "%MessageBoxCancelTitle", null);
	}

	/// <summary>
	/// On OK, when the fleet has at least one ship, this posts a disband order for all ships and
	/// disables the whole screen until OnOrderComplete. The selection is cleared and announced even
	/// when the fleet has no ships and no order is posted.
	/// </summary>
	private void OnDisbandFleetConfirmation(object sender, MessageBoxResultEventArgs e)
	{
		if (e.Result == MessageBoxResult.Ok)
		{
			GameEntityGUID[] shipGUIDs = this.SelectedFleet.Ships.Select((Ship ship) => ship.GUID).ToArray<GameEntityGUID>();
			if (shipGUIDs.Length > 0)
			{
				PlayerController activePlayerController = Gui.GetActivePlayerController();
				Order order = new OrderDisbandShips(activePlayerController.Empire.Index, shipGUIDs);
				Ticket ticket;
				activePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnOrderComplete));
				base.AgeTransform.Enable = false;
			}
			this.SelectedGarrisons.Clear();
			this.OnSelectedGarrisonsCollectionChanged(CollectionChangeAction.Remove, this.SelectedFleet);
			this.SelectedFleet = null;
			this.FleetsTable.SelectedLine = null;
			this.ShipsListPanel.Hide();
		}
	}

	/// <summary>
	/// Ticket callback for disband and rename orders: it re-enables the screen and schedules a
	/// Refresh.
	/// </summary>
	private void OnOrderComplete(object sender, TicketRaisedEventArgs e)
	{
		base.AgeTransform.Enable = true;
		base.Dirty = true;
	}

	/// <summary>
	/// Checks run in order and the first failure wins. For example, renaming "Alpha" to "Alpha"
	/// returns RenameIdentical before the duplicate check, which would otherwise match the fleet's
	/// own name. Names are compared with ordinal, case-sensitive string equality against every
	/// fleet of the defense department.
	/// </summary>
	private bool OnFleetRenameInputChanged(string previousName, string newName, ref string failureDescription)
	{
		if (string.IsNullOrEmpty(newName))
		{
			failureDescription = "RenameEmpty";
			return false;
		}
		if (previousName == newName)
		{
			failureDescription = "RenameIdentical";
			return false;
		}
		ReadOnlyCollection<Fleet> fleets = this.privateDepartmentOfDefense.Fleets;
		foreach (Fleet fleet in fleets)
		{
			if (newName == fleet.LocalizedName)
			{
				failureDescription = "RenameAlreadyUsed";
				return false;
			}
		}
		return true;
	}

	private void OnFleetRenameInputValidated(string newName)
	{
		PlayerController activePlayerController = Gui.GetActivePlayerController();
		// Renames SelectedFleet as it is when the dialog is validated.
		Order order = new OrderRenameFleet(activePlayerController.Empire.Index, this.SelectedFleet, newName);
		Ticket ticket;
		activePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnOrderComplete));
	}

	private void OnConfirmHeroAssignment(Hero hero)
	{
		if (this.SelectedFleet != null)
		{
			PlayerController activePlayerController = Gui.GetActivePlayerController();
			// The order carries the hero's own empire index, not the index of the active player
			// controller's empire.
			OrderAssignHero order = new OrderAssignHero(hero.Empire.Index, hero, this.SelectedFleet, false);
			Ticket ticket;
			activePlayerController.PostOrder(order, out ticket, new EventHandler<TicketRaisedEventArgs>(this.OnAssignmentOrderProcessed));
		}
	}

	/// <summary>
	/// Does nothing while hidden; otherwise it refreshes each existing row in place, so the
	/// assigned-hero cell updates without a full table rebuild. Null children and children without
	/// a table line are skipped.
	/// </summary>
	private void OnAssignmentOrderProcessed(object sender, EventArgs args)
	{
		if (!base.Shown)
		{
			return;
		}
		for (int i = 0; i < this.FleetsTable.LinesTable.Children.Count; i++)
		{
			AgeTransform ageTransform = this.FleetsTable.LinesTable.Children[i];
			if (!(ageTransform == null))
			{
				GuiTableLine component = ageTransform.GetComponent<GuiTableLine>();
				if (!(component == null))
				{
					component.Refresh();
				}
			}
		}
	}

	#endregion

	#region Fleets and Ships Management

	private void ShipsListPanel_OnShipSelectionChanged(object sender, EventArgs e)
	{
		// Exactly one selected ship shows the overview of that ship's design; zero or several
		// ships hide the overview if it is shown.
		List<Ship> selectedShips = this.ShipsListPanel.GetSelectedShips(false);
		if (selectedShips.Count == 1)
		{
			// Unbinds before binding, so the overview never holds two designs at once.
			this.ShipDesignOverviewPanel.Unbind();
			this.ShipDesignOverviewPanel.BindShipDesign(new GuiShipDesign(selectedShips[0]), true);
			this.ShipDesignOverviewPanel.Show();
			this.ShipDesignOverviewPanel.Dirty = true;
		}
		else if (this.ShipDesignOverviewPanel.Shown)
		{
			this.ShipDesignOverviewPanel.Dirty = false;
			this.ShipDesignOverviewPanel.Hide();
			this.ShipDesignOverviewPanel.Unbind();
		}
	}

	private void DepartmentOfDefense_ShipsRetrofitted(object sender, EventArgs e)
	{
		// Re-runs the ship selection logic, so the overview is rebuilt from the current selection
		// after a retrofit.
		this.ShipsListPanel_OnShipSelectionChanged(sender, e);
	}

	#endregion

	#region Ship Designs

	/// <summary>
	/// Same show-or-hide rule as the ship selection, driven by the selected entry in the design
	/// list.
	/// </summary>
	private void ShipDesignsPanel_OnShipDesignSelectionChanged(object sender, EventArgs e)
	{
		if (this.ShipDesignsPanel.SelectedGuiShipDesign != null)
		{
			this.ShipDesignOverviewPanel.Unbind();
			this.ShipDesignOverviewPanel.BindShipDesign(this.ShipDesignsPanel.SelectedGuiShipDesign, true);
			this.ShipDesignOverviewPanel.Show();
			this.ShipDesignOverviewPanel.Dirty = true;
		}
		else if (this.ShipDesignOverviewPanel.Shown)
		{
			this.ShipDesignOverviewPanel.Dirty = false;
			this.ShipDesignOverviewPanel.Hide();
			this.ShipDesignOverviewPanel.Unbind();
		}
	}

	#endregion

	public void CreateFleet(List<Ship> ships, Hero hero)
	{
	}

	public void CreateFleet(List<Ship> ships)
	{
		this.CreateFleet(ships, null);
	}

	public void ScrapShips(List<Ship> ships)
	{
		// An empty list produces no GUIDs, so no scrap order is posted.
		GameEntityGUID[] shipGUIDs = (from ship in ships
		select ship.GUID).ToArray<GameEntityGUID>();
		if (shipGUIDs.Length > 0)
		{
			PlayerController activePlayerController = Gui.GetActivePlayerController();
			Order order = new OrderScrapShips(activePlayerController.Empire.Index, shipGUIDs, true, false, true);
			activePlayerController.PostOrder(order);
		}
	}

	public void SellShips(List<Ship> ships)
	{
		ITradingManagementService service = Services.GetService<ITradingManagementService>();
		// Returns without posting when the list is empty or when the trading service reports that
		// the player empire cannot sell ships.
		if (ships.Count <= 0 || !service.CanSellShips(Gui.PlayerEmpire, null))
		{
			return;
		}
		GameEntityGUID[] shipGUIDs = (from ship in ships
		select ship.GUID).ToArray<GameEntityGUID>();
		if (shipGUIDs.Length > 0)
		{
			PlayerController activePlayerController = Gui.GetActivePlayerController();
			Order order = new OrderSelloutTradableShips(activePlayerController.Empire.Index, shipGUIDs);
			activePlayerController.PostOrder(order);
		}
	}

	private void DepartmentOfDefense_FleetsCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		// When the removed element is the selected fleet, the selection is cleared and the buttons
		// are refreshed; no SelectedGarrisonsCollectionChanged event is raised on this path. Any
		// change to the collection marks the screen Dirty.
		if (e.Action == CollectionChangeAction.Remove)
		{
			Garrison garrison = e.Element as Garrison;
			if (garrison != null && this.SelectedGarrisons.Contains(garrison))
			{
				this.SelectedFleet = null;
				this.RefreshFleetButtons();
				this.SelectedGarrisons.Clear();
			}
		}
		base.Dirty = true;
	}

	private void DepartmentOfDefense_ShipDesignsCollectionChange(object sender, CollectionChangeEventArgs e)
	{
		// Sends OnToggleShipDesignItem with a null argument to the designs panel before the list
		// is rebuilt from the updated designs.
		this.ShipDesignsPanel.gameObject.SendMessageNullable<ShipDesignItem>("OnToggleShipDesignItem", null);
		this.BuildListOfGuiShipDesigns();
		base.Dirty = true;
	}

	/// <summary>
	/// Resource and technology changes only mark the screen Dirty, so several events in a row lead
	/// to a single Refresh.
	/// </summary>
	private void DepartmentOfTheTreasury_ResourcePropertyChange(object sender, ResourcePropertyChangeEventArgs e)
	{
		base.Dirty = true;
	}

	private void DepartmentOfTheTreasury_ResourceCollectionPassEnded(object sender, EventArgs e)
	{
		base.Dirty = true;
	}

	private void DepartmentOfScience_TechnologyUnlocked(object sender, ConstructibleElement scienceConstructibleElement)
	{
		base.Dirty = true;
	}

	private void OnSelectedGarrisonsCollectionChanged(CollectionChangeAction changeAction, object element)
	{
		// The null check avoids invoking the event when nothing is subscribed.
		if (this.SelectedGarrisonsCollectionChanged != null)
		{
			this.SelectedGarrisonsCollectionChanged(this, new CollectionChangeEventArgs(changeAction, element));
		}
	}

	public void AddGarrison(Garrison garrison)
	{
	}

	public void RemoveGarrison(Garrison garrison)
	{
	}

	public void SelectGarrison(Garrison garrison)
	{
	}

	public void UnselectGarrison(Garrison garrison)
	{
	}

	public void SelectGarrisonRadioMode(Garrison garrison)
	{
	}

	public bool IsDragInProgress()
	{
		return false;
	}

	public void OnDragStarted(ShipItem shipItemDragInitiator)
	{
	}

	public void OnDragCompleted()
	{
	}

	private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
	{
		// Only the turn-finished-and-locked and main-turn client states mark the screen Dirty; all
		// other state changes are ignored.
		if (e.GameClientStateType == typeof(GameClientState_Turn_FinishedAndLocked) || e.GameClientStateType == typeof(GameClientState_Turn_Main))
		{
			base.Dirty = true;
		}
	}
}
