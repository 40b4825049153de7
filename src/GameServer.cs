using System;
using System.Linq;
using System.Xml.Linq;
using Amplitude.Interop.Steamworks;
using Amplitude.Unity.Framework;

/// <summary>
/// Stand-in for the game server and the galaxy generator, which are not in this code: it reads a
/// new game's galaxy, empires (with their properties, fleets and ship designs) and players from a
/// scenario file, and joins the players and the ship designs to the game once its services are
/// bound.
/// </summary>
public class GameServer {
	private readonly XElement scenario;

	public GameServer(string scenarioFile) {
		this.scenario = XDocument.Load(Amplitude.Unity.Framework.Path.GetFullPath(scenarioFile)).Root;
	}

	public Game CreateGame() {
		Constellation[] constellations = this.scenario.Elements("Constellation").Select(constellation => new Constellation(
			(string)constellation.Attribute("Name"),
			constellation.Elements("StarSystem").Select(starSystem => new StarSystemNode(
				(string)starSystem.Attribute("Name"),
				starSystem.Elements("Planet").Select(planet => new Planet((string)planet.Attribute("Name"))).ToArray())).ToArray())).ToArray();
		Galaxy galaxy = new Galaxy((int)this.scenario.Attribute("Seed"), constellations);
		Empire[] empires = this.scenario.Elements("Empire").Select((element, index) => this.CreateEmpire(element, index, galaxy)).ToArray();
		Game game = new Game(galaxy, empires);
		game.GameDifficulty = (string)this.scenario.Attribute("GameDifficulty");
		game.GameSpeed = (string)this.scenario.Attribute("GameSpeed");
		return game;
	}

	/// <summary>
	/// Registers a player for each empire, the local player's controller as the active one, and
	/// the empires' ship designs.
	/// </summary>
	public void JoinGame(Game game) {
		IPlayerRepositoryService playerRepositoryService = Services.GetService<IPlayerRepositoryService>();
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		foreach (XElement element in this.scenario.Elements("Empire")) {
			Empire empire = game.Empires.First(candidate => (string)candidate.Name == (string)element.Attribute("Name"));
			PlayerType type = (PlayerType)Enum.Parse(typeof(PlayerType), (string)element.Attribute("Player"));
			playerRepositoryService.Register(new Player(empire, type, PlayerLocation.Local, SteamID.Zero));
			if (type == PlayerType.Graphical) {
				PlayerController playerController = new PlayerController(empire);
				playerControllerRepositoryService.Register(playerController);
				((IPlayerControllerRepositoryControl)playerControllerRepositoryService).SetActivePlayerController(playerController);
			}
			foreach (XElement shipDesign in element.Elements("ShipDesign")) {
				Services.GetService<IShipDesignRepositoryService>().Register(new ShipDesign((string)shipDesign.Attribute("Name")));
			}
		}
	}

	private Empire CreateEmpire(XElement element, int index, Galaxy galaxy) {
		MajorEmpire empire = new MajorEmpire(index, (string)element.Attribute("Name"));
		foreach (XElement property in element.Elements("Property")) {
			empire.SimulationObject.SetPropertyBaseValue((string)property.Attribute("Name"), (float)property.Attribute("Value"));
		}
		foreach (XElement fleet in element.Elements("Fleet")) {
			StarSystemNode starSystem = galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == (string)fleet.Attribute("StarSystem"));
			empire.GetAgency<DepartmentOfDefense>().AddFleet(new Fleet((string)fleet.Attribute("Name"), empire, starSystem));
		}
		return empire;
	}
}
