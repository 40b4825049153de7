using System.Linq;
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
		screen.ShipDesignsPanel.ShipDesignsTable.GetChildren<ShipDesignItem>(true).Single().SendMessage("OnToggleCb", null);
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

	[Fact]
	public void ScrappingSelectedShipsGivesBackTheirModulesCosts() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		Empire empire = Gui.PlayerEmpire;
		Fleet homeGuard = empire.GetAgency<DepartmentOfDefense>().Fleets[0];
		Ship ship = homeGuard.Ships[0];
		ShipItem item = screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First();
		Assert.False(screen.ShipsListPanel.ScrapButton.Enable);
		item.SelectionToggle.State = true;
		item.SendMessage("OnSwitchCb", null);
		Assert.True(screen.ShipsListPanel.ScrapButton.Activate());

		// A scout's laser cost 15 money.
		TestSetup.PlayUntil(() => homeGuard.ShipsCount == 1);
		Assert.Equal(165f, empire.GetPropertyValue("Money"));
		Assert.False(Services.GetService<IGameEntityRepositoryService>().TryGetValue(ship.GUID, out IGameEntity entity));
		TestSetup.EndGame();
	}

	[Fact]
	public void ADraggedShipItemFollowsThePointersMove() {
		MilitaryScreen screen = MilitaryScreenTests.OpenScreen();
		ShipItem item = screen.ShipsListPanel.ShipsTable.GetChildren<ShipItem>(true).First();
		float x = item.AgeTransform.X;
		float y = item.AgeTransform.Y;
		item.SendMessage("OnDragMovedCb", new Vector2(5f, 3f));
		Assert.Equal(x + 5f, item.AgeTransform.X);
		Assert.Equal(y + 3f, item.AgeTransform.Y);
		TestSetup.EndGame();
	}
}
