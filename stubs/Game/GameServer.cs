// Stand-in for the game server and the galaxy generator, which are not in this code: it reads a new
// game's galaxy, empires, players, fleets, ship designs, colonies and scheduled orders from a
// scenario file. It executes the orders that the players post, each through the game's class that
// owns the change (the Execute method of the order's empire's agency, or else of a game ancillary),
// a frame after they are posted, and raises their tickets. It runs the server's turn states, and
// posts, as a turn begins, the orders that the scenario gives the empires for that turn: the
// decisions of the other players and the AI. It places the star systems, makes the galaxy, the
// empires, their fleets and ships entities of the game, and gives the empires their trading routes.
// An empire's colour and a ship design's modules come from the scenario too, and so do an empire's
// government, the minor empires (entities of the game after the major ones) and the alliances.
// It saves the game that it runs (its scenario, its turn, its planets, its ancillaries and its
// empires) and joins a saved game as it was saved, at its turn, which had begun and which it continues.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Amplitude;
using Amplitude.Interop.Steamworks;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;
using Amplitude.Unity.Simulation;
using UnityEngine;

public class GameServer {
	private readonly XElement scenario;
	private readonly Queue<Ticket> pendingTickets = new Queue<Ticket>();
	private readonly Dictionary<int, PlayerController> playerControllers = new Dictionary<int, PlayerController>();
	private Game game;
	private BinarySerializer savedGame;

	public GameServer(string scenarioFile) {
		this.scenario = XDocument.Load(Amplitude.Unity.Framework.Path.GetFullPath(scenarioFile)).Root;
	}

	/// <summary>The server of a new game of the setup that a session's lobby made of a scenario.</summary>
	public GameServer(XElement scenario) {
		this.scenario = scenario;
	}

	/// <summary>The server of a saved game: the game joins as it was saved.</summary>
	public GameServer(byte[] savedGame) {
		this.savedGame = new BinarySerializer(new MemoryStream(savedGame), Serializer.SerializationMode.Read, new BinarySerializer.Settings(false));
		this.scenario = XElement.Parse(this.savedGame.SerializeElement("Scenario", string.Empty));
	}

	public Game CreateGame() {
		UnityEngine.Random.InitState((int)this.scenario.Attribute("Seed"));
		Constellation[] constellations = this.scenario.Elements("Constellation").Select(constellation => new Constellation(
			(string)constellation.Attribute("Name"),
			constellation.Elements("StarSystem").Select(starSystem => new StarSystemNode(
				(string)starSystem.Attribute("Name"),
				starSystem.Elements("Planet").Select((planet, index) => this.CreatePlanet(planet, index)).ToArray())).ToArray())).ToArray();
		Galaxy galaxy = new Galaxy((int)this.scenario.Attribute("Seed"), constellations);
		Empire[] empires = this.scenario.Elements("Empire").Select((element, index) => this.CreateEmpire(element, index, galaxy)).ToArray();
		empires = empires.Concat(this.scenario.Elements("MinorEmpire").Select((element, index) => new MinorEmpire(empires.Length + index, (string)element.Attribute("Name")))).ToArray();
		this.game = new Game(galaxy, empires);
		this.game.GameDifficulty = (string)this.scenario.Attribute("GameDifficulty");
		this.game.GameSpeed = (string)this.scenario.Attribute("GameSpeed");
		return this.game;
	}

	/// <summary>
	/// Registers a player for each empire, the local player's controller as the active one, and
	/// the empires' ship designs; starts the empires' relations, and sets up their colonies and
	/// space roots.
	/// Each empire is an entity of the game, and the galaxy serves the positions of its nodes. It
	/// also gives each empire its controllers and trading routes, and registers the entities.
	/// </summary>
	public void JoinGame(Game game) {
		IPlayerRepositoryService playerRepositoryService = Services.GetService<IPlayerRepositoryService>();
		Services.AddService<IPositioningService>(game.Galaxy);
		IPlayerControllerRepositoryService playerControllerRepositoryService = Services.GetService<IPlayerControllerRepositoryService>();
		foreach (XElement element in this.scenario.Elements("Empire")) {
			Empire empire = this.FindEmpire(game, (string)element.Attribute("Name"));
			PlayerType type = (PlayerType)Enum.Parse(typeof(PlayerType), (string)element.Attribute("Player"));
			playerRepositoryService.Register(new Player(empire, type, PlayerLocation.Local, SteamID.Zero));
			PlayerController playerController = new PlayerController(empire, this);
			empire.PlayerControllers = new EmpirePlayerControllers(playerController, new PlayerController(empire, this));
			this.playerControllers.Add(empire.Index, playerController);
			if (type == PlayerType.Graphical) {
				playerControllerRepositoryService.Register(playerController);
				((IPlayerControllerRepositoryControl)playerControllerRepositoryService).SetActivePlayerController(playerController);
			}
			foreach (XElement shipDesign in element.Elements("ShipDesign")) {
				ShipDesign design = new ShipDesign((string)shipDesign.Attribute("Name"));
				// A module sits in a slot of its own, and a Slot is an empty one; a slot of a category takes its modules alone, one of none any module.
				foreach (XElement slotElement in shipDesign.Elements().Where(slotElement => slotElement.Name == "Module" || slotElement.Name == "Slot")) {
					string category = (string)slotElement.Attribute("Category");
					Slot slot = new Slot(new SlotDefinition { Name = "Slot" + category, RestrictedModuleCategories = category == null ? new ModuleCategory[0] : new[] { Enum.Parse<ModuleCategory>(category) } });
					if (slotElement.Name == "Module") {
						slot.BindModule(Databases.GetDatabase<ModuleDefinition>().GetValue((string)slotElement.Attribute("Name")));
					}
					design.Slots.Add(slot);
				}
				design.Hull = Databases.GetDatabase<HullDefinition>().GetValue((string)shipDesign.Attribute("Hull") ?? "HullStandard");
				design.Editable = (bool?)shipDesign.Attribute("Editable") ?? true;
				design.Hidden = (bool?)shipDesign.Attribute("Hidden") ?? false;
				Services.GetService<IShipDesignRepositoryService>().Register(design);
				empire.GetAgency<DepartmentOfDefense>().AddShipDesign(design);
			}
			empire.GetAgency<DepartmentOfForeignAffairs>().CreateDiplomaticRelations(game.Empires);
		}
		this.RegisterEntities(game);
		foreach (XElement element in this.scenario.Elements("Alliance")) {
			Alliance alliance = new Alliance(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), (string)element.Attribute("Name"));
			foreach (XElement member in element.Elements("Member")) {
				alliance.AddEmpire(this.FindEmpire(game, (string)member.Attribute("Empire")));
			}
			game.Ancillaries.OfType<AllianceRepository>().First().Register(alliance);
		}
		foreach (XElement element in this.scenario.Elements("Empire")) {
			this.CreateColonies(element, this.FindEmpire(game, (string)element.Attribute("Name")), game.Galaxy);
			this.CreateTradingRoutes(element, this.FindEmpire(game, (string)element.Attribute("Name")), game.Galaxy);
		}
		// A special node that the scenario says a star system influences is the colony's there.
		foreach (XElement element in this.scenario.Elements("SpecialNode").Where(element => element.Attribute("InfluencedBy") != null)) {
			StarSystemNode node = this.FindStarSystem(game.Galaxy, (string)element.Attribute("InfluencedBy"));
			game.Galaxy.SpecialNodes[element.ElementsBeforeSelf("SpecialNode").Count()].SystemWhichInfluences = Services.GetService<IColonizedStarSystemRepositoryService>().GetValues(node.NodePosition).First();
		}
		if (this.savedGame != null) {
			this.SerializeGame(this.savedGame);
		}
	}

	/// <summary>The game as it is saved: its scenario, then what SerializeGame writes.</summary>
	public byte[] SaveGame() {
		MemoryStream stream = new MemoryStream();
		using (BinarySerializer serializer = new BinarySerializer(stream, Serializer.SerializationMode.Write, new BinarySerializer.Settings(true))) {
			serializer.SerializeElement("Scenario", this.scenario.ToString());
			this.SerializeGame(serializer);
			this.SerializeEmpires(serializer);
		}
		return stream.ToArray();
	}

	/// <summary>Whether the game joined from a save is yet to continue the turn in which it was saved.</summary>
	public bool ContinuesSavedTurn {
		get { return this.savedGame != null; }
	}

	public bool HasPendingOrders {
		get { return this.pendingTickets.Count > 0; }
	}

	public void PostOrder(Ticket ticket) {
		this.pendingTickets.Enqueue(ticket);
	}

	/// <summary>
	/// Reads back the empires of a saved game once the game service holds it, so that what they
	/// hold finds the game's empires; then executes the posted orders, a frame after they came,
	/// until the game is released.
	/// </summary>
	public IEnumerator Run() {
		if (this.savedGame != null) {
			this.SerializeEmpires(this.savedGame);
			this.savedGame.Dispose();
		}
		while (this.game != null) {
			yield return null;
			this.ExecutePendingOrders();
		}
	}

	public void Release() {
		Services.RemoveService<IPositioningService>();
		this.game = null;
	}

	/// <summary>
	/// Begins the game's current turn: the server's main state, then the orders that the scenario
	/// gives for this turn, executed.
	/// </summary>
	public IEnumerator BeginTurn(Game game) {
		if (this.savedGame != null) {
			// A saved game joins at its turn, which had begun: its orders were posted then.
			this.savedGame = null;
			yield break;
		}
		yield return new GameServerState_Turn_Main().Run(game);
		foreach (XElement element in this.scenario.Elements("Order").Where(order => (int)order.Attribute("Turn") == game.Turn)) {
			this.playerControllers[this.FindEmpire(game, (string)element.Attribute("Empire")).Index].PostOrder(this.CreateOrder(element, game));
		}
		while (this.pendingTickets.Count > 0) {
			yield return null;
		}
	}

	/// <summary>Wraps up the turn that the players ended, and moves the game to the next.</summary>
	public IEnumerator EndTurn(Game game) {
		while (this.pendingTickets.Count > 0) {
			yield return null;
		}
		yield return new GameServerState_Turn_Finished().Run(game);
		game.EndTurn();
	}

	/// <summary>
	/// Writes, or reads back, the game's turn, the simulation of each planet of its galaxy (such as
	/// a destroyed planet's), then each of its ancillaries but the encounters (read with the empires).
	/// </summary>
	private void SerializeGame(BinarySerializer serializer) {
		this.game.Turn = serializer.SerializeElement("Turn", this.game.Turn);
		foreach (Planet planet in this.game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).SelectMany(node => node.Planets)) {
			serializer.SerializeInPlace(planet);
			planet.Refresh(true);
		}
		foreach (GameAncillary ancillary in this.game.Ancillaries.Where(ancillary => !(ancillary is EncounterRepository))) {
			serializer.SerializeInPlace(ancillary);
		}
	}

	/// <summary>
	/// Writes, or reads back, the empires: the agencies that serialize themselves, one kind at a time
	/// in every empire (the departments of defense bring back the fleets, and those of the interior
	/// the colonies founded during the game, leaving those lost and giving the others their states,
	/// before any running action loads and finds them there), then the simulation of each and that of
	/// the objects under it that it holds (such as its colonies and their populations, found by name),
	/// whose saved values and descriptors stand over those that the game's rules gave them as the
	/// agencies of every empire were read; then the encounters, whose fleets and ships are back.
	/// </summary>
	private void SerializeEmpires(BinarySerializer serializer) {
		foreach (ISerializable agency in this.game.Empires.SelectMany(empire => empire.Agencies.OfType<ISerializable>().Select((agency, index) => new KeyValuePair<int, ISerializable>(index, agency))).OrderBy(pair => pair.Key).Select(pair => pair.Value)) {
			serializer.SerializeInPlace(agency);
		}
		foreach (Empire empire in this.game.Empires) {
			serializer.SerializeInPlace(empire);
			SimulationObject[] descendants = GameServer.GetDescendants(empire.SimulationObject).ToArray();
			foreach (string name in serializer.SerializeElement("Descendants", descendants.Select(descendant => (string)descendant.Name).ToArray())) {
				(descendants.FirstOrDefault(descendant => (string)descendant.Name == name) ?? new SimulationObject(name)).Serialize(serializer);
			}
			empire.Refresh(true);
		}
		serializer.SerializeInPlace(this.game.Ancillaries.OfType<EncounterRepository>().Single());
	}

	private static IEnumerable<SimulationObject> GetDescendants(SimulationObject simulationObject) {
		return simulationObject.Children.SelectMany(child => new SimulationObject[] { child }.Concat(GameServer.GetDescendants(child)));
	}

	private Empire FindEmpire(Game game, string name) {
		return game.Empires.First(candidate => (string)candidate.Name == name);
	}

	private void ExecutePendingOrders() {
		while (this.pendingTickets.Count > 0) {
			Ticket ticket = this.pendingTickets.Dequeue();
			ticket.Raise(this.Execute(ticket.Order) ? PostOrderResponse.Processed : PostOrderResponse.Failed);
		}
	}

	private bool Execute(Order order) {
		IEnumerable<object> owners = order.EmpireIndex >= 0 && order.EmpireIndex < this.game.Empires.Length ? this.game.Empires[order.EmpireIndex].Agencies.Cast<object>() : new object[0];
		foreach (object owner in owners.Concat(this.game.Ancillaries)) {
			MethodInfo execute = owner.GetType().GetMethod("Execute", new Type[] { order.GetType() });
			if (execute != null) {
				return (bool)execute.Invoke(owner, new object[] { order });
			}
		}
		Diagnostics.LogError("[GameServer] No part of the game executes the order {0}.", order);
		return false;
	}

	private Order CreateOrder(XElement element, Game game) {
		int empireIndex = this.FindEmpire(game, (string)element.Attribute("Empire")).Index;
		switch ((string)element.Attribute("Type")) {
			case "OrderChangeDiplomaticRelationState":
				return new OrderChangeDiplomaticRelationState(empireIndex, this.FindEmpire(game, (string)element.Attribute("OtherEmpire")).Index, (string)element.Attribute("State"), false);
			case "OrderColonizeStarSystem":
				return new OrderColonizeStarSystem(empireIndex, this.FindStarSystem(game.Galaxy, (string)element.Attribute("StarSystem")));
			case "OrderEntityAction":
				return this.CreateOrderEntityAction(element, game, empireIndex);
			case "OrderStartContextualDiplomaticExchange":
				return new OrderStartContextualDiplomaticExchange(empireIndex, this.FindEmpire(game, (string)element.Attribute("OtherEmpire")).Index, (string)element.Attribute("Term"));
			case "OrderRespondToContextualDiplomaticExchange":
				// The answer goes to the exchange that awaits the empire's answer.
				return new OrderRespondToContextualDiplomaticExchange(empireIndex, Services.GetService<IContextualDiplomacyService>().GetExchanges(game.Empires[empireIndex]).First().GUID, (string)element.Attribute("Choice"));
			case "OrderMoveFleet":
				return new OrderMoveFleet(empireIndex, this.FindFleet(game, empireIndex, element), this.FindStarSystem(game.Galaxy, (string)element.Attribute("StarSystem")));
			default:
				throw new InvalidOperationException(string.Format("The scenario schedules an unknown order '{0}'.", element.Attribute("Type")));
		}
	}

	/// <summary>
	/// An entity action of a fleet of the empire, on the star system or the planet that the
	/// scenario names, or toward its vector (x,y,z).
	/// </summary>
	private Order CreateOrderEntityAction(XElement element, Game game, int empireIndex) {
		Fleet fleet = this.FindFleet(game, empireIndex, element);
		EntityActionDefinition definition = EntityActionDefinition.GetEntityActionDefinition((string)element.Attribute("Definition"));
		object target;
		if (element.Attribute("StarSystem") != null) {
			target = this.FindStarSystem(game.Galaxy, (string)element.Attribute("StarSystem"));
		} else if (element.Attribute("Planet") != null) {
			target = game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).SelectMany(node => node.Planets).First(planet => (string)planet.Name == (string)element.Attribute("Planet"));
		} else {
			float[] vector = ((string)element.Attribute("Vector")).Split(',').Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();
			target = new Vector3(vector[0], vector[1], vector[2]);
		}
		return new OrderEntityAction(empireIndex, definition, fleet, definition.BuildEntityActionContext(fleet, target));
	}

	/// <summary>
	/// Each star system takes its index among the galaxy's nodes, its position (X, Z) and its kind
	/// (the name of its GUI element), and is,
	/// with its planets (which take their descriptors, such as their types), an entity of the game;
	/// so are the empires, their fleets, the ships that each fleet takes, the minor empires, and the
	/// galaxy's special nodes (of their definitions, at their positions).
	/// </summary>
	private void RegisterEntities(Game game) {
		IGameEntityRepositoryService repository = Services.GetService<IGameEntityRepositoryService>();
		int nodeIndex = 0;
		foreach (XElement element in this.scenario.Elements("Constellation").Elements("StarSystem")) {
			StarSystemNode node = this.FindStarSystem(game.Galaxy, (string)element.Attribute("Name"));
			node.NodePosition = new NodePosition(nodeIndex++);
			node.GalaxyPosition = new Vector3((float)element.Attribute("X"), 0f, (float)element.Attribute("Z"));
			node.Type = (string)element.Attribute("Type");
			node.GUID = repository.GenerateGUID();
			repository.Register(node);
			foreach (XElement planetElement in element.Elements("Planet")) {
				Planet planet = node.Planets.First(candidate => (string)candidate.Name == (string)planetElement.Attribute("Name"));
				planet.GUID = repository.GenerateGUID();
				repository.Register(planet);
				foreach (XElement descriptor in planetElement.Elements("Descriptor")) {
					planet.AddDescriptor(Databases.GetDatabase<SimulationDescriptor>().GetValue((string)descriptor.Attribute("Name")), false);
				}
				planet.Refresh(false);
			}
		}
		foreach (XElement element in this.scenario.Elements("Empire")) {
			Empire empire = this.FindEmpire(game, (string)element.Attribute("Name"));
			empire.GUID = repository.GenerateGUID();
			repository.Register(empire);
			foreach (XElement fleetElement in element.Elements("Fleet")) {
				Fleet fleet = empire.GetAgency<DepartmentOfDefense>().Fleets.First(candidate => (string)candidate.Name == (string)fleetElement.Attribute("Name"));
				fleet.GUID = repository.GenerateGUID();
				repository.Register(fleet);
				foreach (XElement shipElement in fleetElement.Elements("Ship")) {
					Ship ship = new Ship(repository.GenerateGUID(), (string)shipElement.Attribute("Design"));
					repository.Register(ship);
					fleet.AddShip(ship);
				}
			}
		}
		foreach (MinorEmpire minorEmpire in game.Empires.OfType<MinorEmpire>()) {
			minorEmpire.GUID = repository.GenerateGUID();
			repository.Register(minorEmpire);
		}
		foreach (XElement element in this.scenario.Elements("SpecialNode")) {
			SpecialNode specialNode = new SpecialNode(Databases.GetDatabase<SpecialNodeDefinition>().GetValue((string)element.Attribute("Definition")));
			specialNode.GalaxyPosition = new Vector3((float)element.Attribute("X"), 0f, (float)element.Attribute("Z"));
			specialNode.GUID = repository.GenerateGUID();
			repository.Register(specialNode);
			game.Galaxy.SpecialNodes.Add(specialNode);
		}
	}

	/// <summary>
	/// Each trading route of the empire's company runs from its headquarters along its path (star
	/// systems separated by spaces) to its subsidiary, the last of them, with its income.
	/// </summary>
	private void CreateTradingRoutes(XElement element, Empire empire, Galaxy galaxy) {
		foreach (XElement route in element.Elements("TradingRoute")) {
			StarSystemNode[] path = ((string)route.Attribute("Path")).Split(' ').Select(name => this.FindStarSystem(galaxy, name)).ToArray();
			ResourceIncome income = new ResourceIncome();
			foreach (XElement item in route.Elements("Income")) {
				income.AddItem(new ResourceIncomeItem((string)item.Attribute("Resource"), (float)item.Attribute("Amount")));
			}
			empire.GetAgency<DepartmentOfCommerce>().AddTradingRoute(new TradingRoute(new TradingCompanyStructure(empire, path[0]), path[path.Length - 1], path, income));
		}
	}

	/// <summary>A planet's attributes, but for its name, are the base values of its properties.</summary>
	private Planet CreatePlanet(XElement element, int orbit) {
		Planet planet = new Planet((string)element.Attribute("Name"), orbit);
		foreach (XAttribute attribute in element.Attributes().Where(attribute => attribute.Name != "Name")) {
			planet.SetPropertyBaseValue(attribute.Name.LocalName, float.Parse(attribute.Value, CultureInfo.InvariantCulture));
		}
		planet.Refresh(true);
		return planet;
	}

	private Empire CreateEmpire(XElement element, int index, Galaxy galaxy) {
		MajorEmpire empire = new MajorEmpire(index, (string)element.Attribute("Name"));
		empire.Faction = Databases.GetDatabase<Faction>().GetValue((string)element.Attribute("Faction"));
		empire.Color = ExtendedGuiElement.ParseColor((string)element.Attribute("Color"));
		empire.GetAgency<DepartmentOfDomesticAffairs>().Senate.Government = new ActiveGovernment(Databases.GetDatabase<GovernmentDefinition>().GetValue((string)element.Attribute("Government")));
		foreach (XElement property in element.Elements("Property")) {
			empire.SetPropertyBaseValue((string)property.Attribute("Name"), (float)property.Attribute("Value"));
		}
		foreach (XElement fleet in element.Elements("Fleet")) {
			empire.GetAgency<DepartmentOfDefense>().AddFleet(new Fleet((string)fleet.Attribute("Name"), empire, this.FindStarSystem(galaxy, (string)fleet.Attribute("StarSystem"))));
		}
		foreach (XElement heroElement in element.Elements("Hero")) {
			Hero hero = new Hero((string)heroElement.Attribute("Name"), empire);
			foreach (XElement skill in heroElement.Elements("Skill")) {
				hero.Skills.Add(new HeroSkill(Databases.GetDatabase<HeroSkillDefinition>().GetValue((string)skill.Attribute("Name")), (int)skill.Attribute("Level")));
			}
			empire.GetAgency<DepartmentOfEducation>().Heroes.Add(hero);
		}
		empire.Refresh(true);
		return empire;
	}

	/// <summary>
	/// Each colony of the empire takes its star system's planets that the scenario lists, with
	/// their populations, its built improvements, then its growth stock.
	/// </summary>
	private void CreateColonies(XElement element, Empire empire, Galaxy galaxy) {
		DepartmentOfTheInterior departmentOfTheInterior = empire.GetAgency<DepartmentOfTheInterior>();
		foreach (XElement colony in element.Elements("Colony")) {
			StarSystemNode node = this.FindStarSystem(galaxy, (string)colony.Attribute("StarSystem"));
			ColonizedStarSystem colonizedStarSystem = departmentOfTheInterior.AddColonizedStarSystem(node, (StarSystemState)Enum.Parse(typeof(StarSystemState), (string)colony.Attribute("State")));
			foreach (XElement planetElement in colony.Elements("Planet")) {
				ColonizedPlanet colonizedPlanet = colonizedStarSystem.ColonizePlanet(node.Planets.First(planet => (string)planet.Name == (string)planetElement.Attribute("Name")));
				foreach (XElement population in planetElement.Elements("Population")) {
					departmentOfTheInterior.TransferPopulationOnStarSystem(colonizedStarSystem, (string)population.Attribute("Affinity"), (int)population.Attribute("Count"), colonizedPlanet, false);
				}
			}
			foreach (XElement improvement in colony.Elements("Improvement")) {
				colonizedStarSystem.StarSystemImprovements.Add(new StarSystemImprovement((StarSystemImprovementDefinition)Databases.GetDatabase<ConstructibleElement>().GetValue((string)improvement.Attribute("Name"))));
			}
			colonizedStarSystem.SetPropertyBaseValue(SimulationProperties.StarSystem.SystemGrowthStock, (float)colony.Attribute("GrowthStock"));
			colonizedStarSystem.UpdateMaximumPopulationGrowthStock();
		}
		foreach (XElement spaceRoots in element.Elements("SpaceRoots")) {
			departmentOfTheInterior.Register(new SpaceRoots(Services.GetService<IGameEntityRepositoryService>().GenerateGUID(), empire, this.FindStarSystem(galaxy, (string)spaceRoots.Attribute("StarSystem"))));
		}
		empire.Refresh(false);
	}

	private Fleet FindFleet(Game game, int empireIndex, XElement element) {
		return game.Empires[empireIndex].GetAgency<DepartmentOfDefense>().Fleets.First(candidate => (string)candidate.Name == (string)element.Attribute("Fleet"));
	}

	private StarSystemNode FindStarSystem(Galaxy galaxy, string name) {
		return galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == name);
	}
}
