using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;
using Xunit;

public class MilitaryScreenTests {
	/// <summary>
	/// Starts a game in which the player opens the military screen, which selects the first fleet,
	/// and plays until the screen shows its ships. The game ends a frame after the orders that the
	/// player then gives are executed: the tests refresh the screen themselves.
	/// </summary>
	private static MilitaryScreen OpenScreen() {
		TestSetup.StartGame(0, "MilitaryScreen");
		MilitaryScreen screen = null;
		TestSetup.PlayUntil(() => {
			screen = Gui.GuiService.GetWindow<MilitaryScreen>(false);
			return screen != null && screen.SelectedFleet != null && !screen.Dirty;
		});
		return screen;
	}

	private static T ShownWindow<T>() where T : GuiWindow {
		T window = null;
		TestSetup.PlayUntil(() => (window = Gui.GuiService.GetWindow<T>(false)) != null && window.Visible);
		return window;
	}

	private static string[] Titles<T>(AgeTransform table) where T : Component {
		return table.GetChildren<T>(true).Select(item => item.GetComponentInChildren<AgePrimitiveLabel>().Text).ToArray();
	}

	[Fact]
	public void ScreenListsTheFleetsTheEditableDesignsAndTheSelectedFleetsShips() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Fleet homeGuard = Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>().Fleets[0];

		// A line a fleet: its name, ships and star system.
		GuiTableLine line = screen.FleetsTable.LinesTable.GetChildren<GuiTableLine>(true).Single();
		Assert.Equal(new[] { "Home Guard", "2", "Deneb" }, MilitaryScreenTests.Titles<GuiTableCell>(line.AgeTransform));
		Assert.Same(homeGuard, screen.SelectedFleet);
		Assert.Equal(new[] { "UnitedScout #" + homeGuard.Ships[0].GUID, "UnitedScout #" + homeGuard.Ships[1].GUID }, MilitaryScreenTests.Titles<ShipItem>(screen.ShipsListPanel.ShipsTable));
		// The colonizer's design is not editable.
		Assert.Equal(new[] { "UnitedScout" }, MilitaryScreenTests.Titles<ShipDesignItem>(screen.ShipDesignsPanel.ShipDesignsTable));
		Assert.True(screen.DisbandFleetButton.Enable);
		// The design that the player selects shows with its costs: its laser's 15 money.
		Assert.True(screen.ShipDesignsPanel.ShipDesignsTable.GetChildren<ShipDesignItem>(true).Single().SelectionToggle.Switch());
		Assert.Equal("UnitedScout", screen.ShipDesignOverviewPanel.Title.Text);
		Assert.Equal(new[] { "15" }, MilitaryScreenTests.Titles<ShipDesignResourceItem>(screen.ShipDesignOverviewPanel.CostsTable));
		TestSetup.EndGame();
	}

	[Fact]
	public void RenameRefusesAnEmptyIdenticalOrUsedNameAndPostsTheOrderOfANewOne() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Empire empire = Gui.PlayerEmpire;
		Fleet homeGuard = empire.GetAgency<DepartmentOfDefense>().Fleets[0];
		empire.GetAgency<DepartmentOfDefense>().AddFleet(new Fleet("Reserve", empire, homeGuard.StarSystemNode));
		Assert.True(screen.RenameFleetButton.Activate());
		RenameModalWindow window = MilitaryScreenTests.ShownWindow<RenameModalWindow>();

		foreach (string[] refused in new[] { new[] { "", "RenameEmpty" }, new[] { "Home Guard", "RenameIdentical" }, new[] { "Reserve", "RenameAlreadyUsed" } }) {
			window.Type(refused[0]);
			Assert.False(window.ValidateButton.Activate());
			Assert.Equal(refused[1], window.FailureLabel.Text);
		}
		window.Type("Deneb Wardens");
		Assert.True(window.ValidateButton.Activate());
		TestSetup.PlayUntil(() => homeGuard.LocalizedName == "Deneb Wardens");
		screen.RefreshNow();
		Assert.Equal("Deneb Wardens", screen.FleetsTable.LinesTable.GetChildren<GuiTableLine>(true).First().GetComponentInChildren<AgePrimitiveLabel>().Text);
		TestSetup.EndGame();
	}

	[Fact]
	public void DisbandIsDisabledWithNoFleetSelectedAndDisbandsTheSelectedFleetOnceConfirmed() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		DepartmentOfDefense defense = Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>();
		Fleet homeGuard = defense.Fleets[0];
		Assert.True(screen.DisbandFleetButton.Activate());
		MilitaryScreenTests.ShownWindow<MessageBox>().OkButton.Activate();

		// The fleet's ships leave the game, and so does the fleet; none is selected any more.
		TestSetup.PlayUntil(() => defense.Fleets.Count == 0);
		screen.RefreshNow();
		Assert.True(homeGuard.Destroyed);
		Assert.Null(screen.SelectedFleet);
		Assert.False(screen.DisbandFleetButton.Enable);
		Assert.Contains("FailureNoFleetSelected", screen.DisbandFleetButton.AgeTransform.AgeTooltip.Content);
		Assert.False(screen.DisbandFleetButton.Activate());
		TestSetup.EndGame();
	}

	/// <summary>The player double-clicks the first ship, and unequips its design's laser in the editor.</summary>
	private static void UnequipTheLaser(MilitaryScreen screen) {
		Assert.True(screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First().GetComponent<AgeControlDragArea>().DoubleClick());
		ShipDesignModalWindow window = MilitaryScreenTests.ShownWindow<ShipDesignModalWindow>();
		window.RefreshNow();
		Assert.True(window.EditionPanel.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true).First().EquipedModuleButton.Activate());
		TestSetup.PlayUntil(() => window.GuiShipDesign.ShipDesign.Slots[0].ModuleDefinition == null);
	}

	[Fact]
	public void ScrappingSelectedShipsGivesBackTheirModulesCosts() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Empire empire = Gui.PlayerEmpire;
		Fleet homeGuard = empire.GetAgency<DepartmentOfDefense>().Fleets[0];
		Ship ship = homeGuard.Ships[0];
		ShipItem item = screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First();
		Assert.False(screen.ShipsListPanel.ScrapButton.Enable);
		Assert.True(item.SelectionToggle.Switch());
		// The design loses its laser; the ships keep theirs.
		MilitaryScreenTests.UnequipTheLaser(screen);
		Assert.True(screen.ShipsListPanel.ScrapButton.Activate());

		// A scout's laser cost 15 money.
		TestSetup.PlayUntil(() => homeGuard.ShipsCount == 1);
		Assert.Equal(165f, empire.GetPropertyValue("Money"));
		Assert.False(Services.GetService<IGameEntityRepositoryService>().TryGetValue(ship.GUID, out IGameEntity entity));
		// The selection left with the ship: the item that now shows the other ship is not selected.
		screen.RefreshNow();
		Assert.Same(homeGuard.Ships[0], item.GuiShip.Ship);
		Assert.False(item.SelectionToggle.State);
		Assert.False(screen.ShipsListPanel.ScrapButton.Enable);
		Assert.False(screen.ShipDesignOverviewPanel.Shown);
		TestSetup.EndGame();
	}

	[Fact]
	public void ADesignDoubleClickedInTheListOpensTheEditorOnIt() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		ShipDesignItem item = screen.ShipDesignsPanel.ShipDesignsTable.GetChildren<ShipDesignItem>(true).Single();
		// The double-click's first click selects the design.
		Assert.True(item.SelectionToggle.Switch());
		Assert.True(item.GetComponent<AgeControlDragArea>().DoubleClick());
		ShipDesignModalWindow window = MilitaryScreenTests.ShownWindow<ShipDesignModalWindow>();
		Assert.Same(item.GuiShipDesign.ShipDesign, window.GuiShipDesign.ShipDesign);
		Assert.True(window.Editable);
		TestSetup.EndGame();
	}

	[Fact]
	public void RetrofitRefitsTheSelectedFleetsShipsToTheirEditedDesignAndIsThenDisabled() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Fleet homeGuard = Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>().Fleets[0];
		MilitaryScreenTests.UnequipTheLaser(screen);
		screen.RefreshNow();
		Assert.True(screen.RetrofitFleetButton.Activate());

		// The scouts lose their lasers, as their design did; the overview shows the first, selected.
		TestSetup.PlayUntil(() => homeGuard.Ships.All(ship => ship.Sections[0].Modules.Count == 1));
		Assert.All(homeGuard.Ships, ship => Assert.Equal("ModuleDeflector", ship.Sections[0].Modules.Single().ModuleDefinition.Name));
		Assert.Same(homeGuard.Ships[0], screen.ShipDesignOverviewPanel.GuiShipDesign.Ship);
		screen.RefreshNow();
		Assert.False(screen.RetrofitFleetButton.Enable);
		TestSetup.EndGame();
	}

	private static void SelectFleet(MilitaryScreen screen, int index) {
		screen.RefreshNow();
		screen.FleetsTable.LinesTable.GetChildren<GuiTableLine>(true).ElementAt(index).GetComponentInChildren<GuiTableCell>().ClickButton.Activate();
		screen.RefreshNow();
	}

	[Fact]
	public void AFleetSelectedStartsWithNoShipSelectedAndAScrapRemovesOnlyTheShipsSelectedInTheFleetShown() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		DepartmentOfDefense defense = Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>();
		Fleet homeGuard = defense.Fleets[0];
		Gui.GetActivePlayerController().PostOrder(new OrderCreateFleetFromShipDesignName(Gui.PlayerEmpire.Index, homeGuard.StarSystemNode.NodePosition, new Dictionary<StaticString, int> { { "UnitedScout", 3 } }));
		TestSetup.PlayUntil(() => defense.Fleets.Count == 2);
		Fleet reserve = defense.Fleets[1];
		MilitaryScreenTests.SelectFleet(screen, 1);
		Assert.True(screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).ElementAt(2).SelectionToggle.Switch());
		Assert.True(screen.ShipDesignOverviewPanel.Shown);

		MilitaryScreenTests.SelectFleet(screen, 0);
		Assert.Empty(screen.ShipsListPanel.GetSelectedShips(true));
		Assert.False(screen.ShipsListPanel.ScrapButton.Enable);
		Assert.False(screen.ShipDesignOverviewPanel.Shown);
		Assert.True(screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First().SelectionToggle.Switch());
		Assert.Same(homeGuard.Ships[0], screen.ShipDesignOverviewPanel.GuiShipDesign.Ship);
		Assert.True(screen.ShipsListPanel.ScrapButton.Activate());
		TestSetup.PlayUntil(() => homeGuard.ShipsCount == 1);
		Assert.Equal(3, reserve.ShipsCount);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheOverviewOfASelectedShipShowsASlotItemForEachSlotOfItsDesignWithItsModule() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Assert.True(screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First().SelectionToggle.Switch());
		screen.RefreshNow();

		// The scout's laser and deflector, and its free weapon and defense slots.
		ShipDesignOverviewSlotItem[] slots = screen.ShipDesignOverviewPanel.SlotsTable.GetChildren<ShipDesignOverviewSlotItem>(true).ToArray();
		Assert.Equal(new[] { "ModuleLaser", "ModuleDeflector", "ShipSlot", "ShipSlot" }, slots.Select(slot => slot.SlotTooltip.Content).ToArray());
		Assert.Equal(new[] { Color.blue, Color.blue, Color.white, Color.white }, slots.Select(slot => slot.SlotSector.TintColor).ToArray());
		TestSetup.EndGame();
	}

	[Fact]
	public void ADesignSelectedInTheListShowsItsSlotsWhoseFinalCostsAreTheirModulesTimesTheHullsAndTheSlotsMultipliers() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Assert.True(screen.ShipDesignsPanel.ShipDesignsTable.GetChildren<ShipDesignItem>(true).Single().SelectionToggle.Switch());
		screen.RefreshNow();

		// The laser's 15 money times the large hull's 2 and its slot's 1 (no context changes a plain cost).
		Assert.Equal(new[] { "30 Money", "", "", "" }, screen.ShipDesignOverviewPanel.SlotsTable.GetChildren<ShipDesignOverviewSlotItem>(true).Select(slot => slot.GuiSlot.GetFinalCostsString(null)).ToArray());
		TestSetup.EndGame();
	}

	[Fact]
	public void TheDeckPanelShowsItsCooldownAndItsCostWhileTheCooldownRuns() {
		MilitaryScreenTests.OpenScreen();
		MilitaryPlayCardDeckSidePanel panel = Gui.GuiService.GetWindow<MilitaryPlayCardDeckSidePanel>(false);

		// The scenario's 2 turns of cooldown, and the registry's cost of a change of the deck.
		Assert.Equal("%MilitarySidePlayCardCooldownDescription: 2, 20 EmpirePoint", panel.Description.Text);
		TestSetup.EndGame();
	}

	/// <summary>The player drags onto the item and lets the button go there, a frame before the drop.</summary>
	private static void Drop(AgeControlDragArea area, Component target) {
		area.MoveDrag(target.GetComponent<AgeTransform>().GetGlobalPosition().center);
		area.CompleteDrag();
		EngineLoop.Frame();
	}

	/// <summary>
	/// The player acts in the editor before the orders are executed: the game ends a frame after none
	/// is left.
	/// </summary>
	[Fact]
	public void TheEditorOfAShipsDesignEquipsAModuleDoubleClickedOrDroppedOnASlotThatCanBindItAndEmptiesASlotUnequipped() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		ShipDesign design = Gui.PlayerEmpire.GetAgency<DepartmentOfDefense>().Fleets[0].Ships[0].ShipDesign;
		Assert.True(screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First().GetComponent<AgeControlDragArea>().DoubleClick());
		ShipDesignModalWindow window = MilitaryScreenTests.ShownWindow<ShipDesignModalWindow>();
		window.RefreshNow();
		ShipDesignModuleItem[] modules = window.EditionPanel.ModulesTable.GetChildren<ShipDesignModuleItem>(true).ToArray();
		ShipDesignEditionSlotItem[] slots = window.EditionPanel.SlotsTable.GetChildren<ShipDesignEditionSlotItem>(true).ToArray();
		Assert.Equal(new[] { "ModuleLaser", "ModuleDeflector", null, null }, slots.Select(slot => slot.GuiSlot.GuiModule != null ? (string)slot.GuiSlot.GuiModule.ModuleDefinition.Name : null).ToArray());

		// The laser unequipped; a kinetic gun double-clicked goes to the free weapon slot.
		Assert.True(slots[0].EquipedModuleButton.Activate());
		Assert.True(modules.Single(module => module.ModuleDefinition.Name == "ModuleKinetic").DragControl.DoubleClick());
		// The weapon slots cannot take armor: they fade, and refuse it; the free defense slot takes it.
		AgeControlDragArea armor = modules.Single(module => module.ModuleDefinition.Name == "ModuleArmor").DragControl;
		Assert.True(armor.StartDrag());
		Assert.Equal(new[] { false, true, false, true }, slots.Select(slot => slot.AgeTransform.Enable).ToArray());
		MilitaryScreenTests.Drop(armor, slots[0]);
		Assert.True(armor.StartDrag());
		MilitaryScreenTests.Drop(armor, slots[3]);
		TestSetup.PlayUntil(() => design.Slots[3].ModuleDefinition != null);
		Assert.Equal(new[] { null, "ModuleDeflector", "ModuleKinetic", "ModuleArmor" }, design.Slots.Select(slot => slot.ModuleDefinition != null ? (string)slot.ModuleDefinition.Name : null).ToArray());
		// The design's costs follow: the kinetic gun's 20 money.
		Assert.Equal(20f, design.Costs.Sum(cost => cost.Value));
		AgeManager.Instance.Cursor = new Vector2(0f, 0f);
		TestSetup.EndGame();
	}

	[Fact]
	public void ASelectedShipThatThePlayerDragsShowsAnItemThatFollowsTheCursorAndHidesAtTheDragsEnd() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		ShipItem item = screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First();
		Assert.True(item.SelectionToggle.Switch());
		AgeControlDragArea area = item.GetComponent<AgeControlDragArea>();
		Assert.True(area.StartDrag());
		ShipItemDragged dragged = MilitaryScreenTests.ShownWindow<DragDropWindow>().ShipItemDragged;
		Assert.Same(item.GuiShip, dragged.GuiShip);

		area.MoveDrag(new Vector2(40f, 25f));
		EngineLoop.Frame();
		Assert.Equal(new[] { 40f, 25f }, new[] { dragged.AgeTransform.X, dragged.AgeTransform.Y });
		area.CompleteDrag();
		Assert.False(dragged.AgeTransform.Visible);
		AgeManager.Instance.Cursor = new Vector2(0f, 0f);
		TestSetup.EndGame();
	}
}
