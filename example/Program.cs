using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;

/// <summary>
/// The engine's part: it creates the application and the galaxy view's camera, which the engine's
/// scene would hold, then plays frames until the application quits, printing what the game holds at
/// each turn (at the first, the downloadable content catalog, the unlocks and the constructibles)
/// and, at the end, the end-game summaries saved by earlier runs; the GUI prints the windows that
/// it shows, and the player opens the windows named after the turns; the GUI wrappers named there are
/// printed after the turns, of what the game holds. With -functionalTests, the
/// application first plays the functional tests of its catalog, and the runner prints their results.
/// Usage: Example &lt;scenario file&gt; &lt;turns&gt; [window ...] [-functionalTests]
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		if (args.Length < 2) {
			Console.Error.WriteLine("Usage: dotnet run --project example -- <scenario file> <turns> [window ...] [-functionalTests]");
			return 2;
		}
		EndlessSpace2Application application = new GameObject("Application").AddComponent<EndlessSpace2Application>();
		application.ScenarioFile = args[0];
		application.Turns = int.Parse(args[1]);
		application.Windows = args.Skip(2).Where(argument => argument != EndlessSpace2Application.FunctionalTestsSetting && !Program.Wrappers.Contains(argument)).ToArray();
		application.FunctionalTests = args.Contains(EndlessSpace2Application.FunctionalTestsSetting) ? new string[0] : null;
		GameObject camera = new GameObject("MainCamera");
		camera.AddComponent<CameraPosShaderExport>();
		camera.AddComponent<GalaxyViewCamera>();
		camera.transform.position = new Vector3(0f, 120f, -80f);
		int printedTurn = -1;
		Game watchedGame = null;
		EngineLoop.Run(() => {
			// With the functional tests, the runner prints what the tests do instead.
			if (application.FunctionalTests != null) {
				return;
			}
			Program.WatchBattle(camera.transform);
			IGameService gameService = Services.GetService<IGameService>();
			Game game = gameService != null ? gameService.Game as Game : null;
			IEndTurnService endTurnService = Services.GetService<IEndTurnService>();
			// The entity actions print from the game's start on, before its first orders run.
			if (game != null && game != watchedGame) {
				watchedGame = game;
				Array.ForEach(game.EnumerableMajorEmpires.ToArray(), empire => empire.GetAgency<DepartmentOfLabour>().EntityActionsChanged += Program.PrintEntityAction);
			}
			if (game == null || game.Turn == printedTurn || !endTurnService.CanEndTurn()) {
				return;
			}
			if (printedTurn == -1) {
				DownloadableContentManager contents = (DownloadableContentManager)Services.GetService<IDownloadableContentService>();
				Console.WriteLine("Downloadable content catalog:");
				foreach (DownloadableContent content in contents.DownloadableContents) {
					Console.WriteLine("  #{0} {1} ({2}, {3} released {4:yyyy-MM-dd}): {5} restriction(s)", content.Number, content.Name, content.Description, content.Type, content.ReleaseDate, content.Restrictions.Count);
				}
				Console.WriteLine("Ship skins of {0}: {1}", FactionTrait.AffinityMappingUnitedEmpire, string.Join(", ", contents.GetShipCustomSkins(FactionTrait.AffinityMappingUnitedEmpire)));
				Console.WriteLine("Unlocks: {0}", string.Join(", ", Databases.GetDatabase<UnlockDatatableElement>().GetValues().Select(unlock => unlock.Name)));
				Console.WriteLine("Constructibles: {0}", string.Join(", ", Services.GetService<IConstructibleRepositoryService>().GetValues().Select(constructible => constructible.Name)));
			}
			printedTurn = game.Turn;
			Console.WriteLine("Turn {0} (camera at {1})", game.Turn, Shader.GetGlobalVector("_CameraPos"));
			IPlayerRepositoryService players = Services.GetService<IPlayerRepositoryService>();
			Snapshot turnSnapshot;
			Services.GetService<IGameStatisticsManagementService>().Snapshot.TryGetSnapshot(string.Format(GameStatisticsManager.TurnSnapshotId, game.Turn), out turnSnapshot);
			foreach (Empire empire in game.EnumerableMajorEmpires) {
				Player player = players.GetPlayerByEmpireIndex(empire.Index);
				Console.WriteLine("  Empire #{0} {1}: {2} player, {3} fleet(s)", empire.Index, empire.Name, player.Type, empire.GetAgency<DepartmentOfDefense>().Fleets.Count);
				Program.PrintEmpireAffairs(game, empire);
				Program.PrintQuests(game, empire);
				Program.PrintContextualDiplomacy(empire);
				Snapshot statistics;
				if (turnSnapshot != null && turnSnapshot.TryGetSnapshot(empire.Name, out statistics)) {
					foreach (KeyValuePair<string, float> statistic in statistics.KeyValuePairs) {
						Console.WriteLine("    {0} = {1}", statistic.Key, statistic.Value);
					}
				}
			}
			Program.PrintConstellations();
			if (game.Turn == application.Turns) {
				Program.PrintWrappers(game, args.Where(Program.Wrappers.Contains).ToArray());
			}
		});
		ReadOnlyCollection<EndGameSummary> summaries = Services.GetService<IGameStatisticsManagementService>().EndGameSummaries;
		Console.WriteLine("End-game summaries found at the start: {0}", summaries.Count);
		foreach (EndGameSummary summary in summaries) {
			Console.WriteLine("  {0}: {1} turn(s), played by {2}, {3}", summary.Name, summary.TurnNb, summary.PlayerEmpire.Name, summary.GameInProgress ? "unfinished" : "won by " + summary.AchievedVictory.Name);
		}
		return 0;
	}

	private static int battleViewStep;

	/// <summary>The GUI wrappers that no window of this code shows, which the program prints when named.</summary>
	private static readonly string[] Wrappers = { typeof(GuiSkill).Name, typeof(GuiSpecialNode).Name, typeof(GuiStarSystemImprovement).Name, typeof(GuiStarSystemDecolonizeImprovement).Name, typeof(GuiStarSystemResourceImprovement).Name };

	/// <summary>
	/// Prints the GUI wrappers named, with what they compute: the skills of the player's heroes, the
	/// galaxy's special nodes, the improvements of the player's colonies, and, for the player's first
	/// colony, the decolonization and the resource improvements of the constructible datatable.
	/// </summary>
	private static void PrintWrappers(Game game, string[] names) {
		Empire empire = Gui.PlayerEmpire;
		ColonizedStarSystem colony = empire.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.First();
		ConstructibleElement[] constructibles = Databases.GetDatabase<ConstructibleElement>().GetValues();
		foreach (string name in names) {
			IEnumerable<string> lines = new string[0];
			if (name == typeof(GuiSkill).Name) {
				lines = empire.GetAgency<DepartmentOfEducation>().Heroes.SelectMany(hero => hero.Skills.Select(skill => new GuiSkill(skill, hero))).Select(skill => string.Format("{0}: tree {1}, level {2}, {3}", skill.Title, skill.SkillTreeName, skill.Level, skill.HasPendingLevels ? "levels pending" : "no level pending"));
			} else if (name == typeof(GuiSpecialNode).Name) {
				lines = game.Galaxy.SpecialNodes.Select(node => new GuiSpecialNode(node)).Select(node => string.Format("{0}: colour {1},{2},{3},{4}, roots {5}", node.Title, node.Color.r, node.Color.g, node.Color.b, node.Color.a, node.Roots != null ? node.Roots.Empire.ToString() : "none"));
			} else if (name == typeof(GuiStarSystemImprovement).Name) {
				lines = empire.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems.SelectMany(system => system.StarSystemImprovements.Select(improvement => new GuiStarSystemImprovement(improvement)).Select(improvement => string.Format("{0} at {1}: {2}, {3}destructible", improvement.Title, system.LocalizedName, improvement.Category, improvement.IsDestructible ? string.Empty : "not ")));
			} else if (name == typeof(GuiStarSystemDecolonizeImprovement).Name) {
				IDecolonizationEffectsProvider decolonization = new GuiStarSystemDecolonizeImprovement(constructibles.OfType<StarSystemDecolonizeImprovementDefinition>().First());
				lines = new[] { string.Format("Decolonizing {0}: {1}colonization ship back, gives back {2}", colony.LocalizedName, decolonization.ProvidesColonizationShip(colony) ? "a " : "no ", string.Join(", ", decolonization.GetResources(colony).Select(resource => resource.Second + " " + resource.First))) };
			} else if (name == typeof(GuiStarSystemResourceImprovement).Name) {
				GuiStarSystemResourceImprovement improvement = new GuiStarSystemResourceImprovement(constructibles.OfType<StarSystemResourceImprovementDefinition>().First()) { ColonizedStarSystem = colony };
				lines = new[] { string.Format("{0} at {1}: {2}", improvement.Title, colony.LocalizedName, improvement.ResourcesToString) };
			}
			foreach (string line in lines) {
				Console.WriteLine("  {0} {1}", name, line);
			}
		}
	}

	/// <summary>
	/// While the player watches a battle, the camera comes from 400 away halfway closer to it each
	/// frame, and prints each card as the cards saw the camera: the card that shows over each
	/// flotilla and ship, if any.
	/// </summary>
	private static void WatchBattle(Transform camera) {
		GalaxyEncounter battle = UnityEngine.Object.FindObjectsOfType<GalaxyEncounter>().FirstOrDefault(candidate => candidate.IsWatching);
		if (battle == null || Program.battleViewStep > 7) {
			return;
		}
		if (Program.battleViewStep > 0) {
			IEnumerable<string> flotillas = battle.FlotillaCardControllers.Select(controller => controller.BattleEntityCardHolder + (controller.BattleFlotillaCard.AgeTransform.Visible ? ": flotilla card" : ": no card"));
			IEnumerable<string> ships = battle.ShipCardProviders.Select(provider => provider.GuiBattleCardHolder + ": " + provider.BattleEntityCards.Where(card => card.AgeTransform.Visible).Select(card => card.GetType().Name).DefaultIfEmpty("no card").First());
			BattleFighterDuelCard duel = battle.FighterDuelCardController != null ? battle.FighterDuelCardController.BattleFighterDuelCard : null;
			Console.WriteLine("  Battle seen {0} away: {1}{2}", Vector3.Distance(camera.position, battle.transform.position), string.Join("; ", flotillas.Concat(ships)), duel != null ? "; fighter duel card of scale " + duel.transform.localScale.x : string.Empty);
		}
		camera.position = battle.transform.position + new Vector3(0f, 0.6f, -0.8f) * (400 >> Program.battleViewStep++);
	}

	/// <summary>
	/// Prints each constellation with its bonus and its holders, with each holder's value of the
	/// property that the bonus changes.
	/// </summary>
	private static void PrintConstellations() {
		foreach (IConstellationOwnershipStatus status in Services.GetService<IConstellationStatusManagementService>().ConstellationStatuses) {
			string property = status.Bonus != null ? (string)status.Bonus.Descriptor.SimulationModifierDescriptors[0].TargetProperty : null;
			IEnumerable<string> holders = status.Holders.Select(holder => property != null ? string.Format("{0} ({1} {2})", holder.Name, property, holder.GetPropertyValue(property)) : holder.LocalizedName);
			Console.WriteLine("  Constellation {0}: bonus {1}, held by {2}", status.Constellation.Name, status.Bonus != null ? (string)status.Bonus.Name : "none", status.Holders.Length > 0 ? string.Join(", ", holders) : "no one");
		}
	}

	/// <summary>
	/// Prints the empire's quests with the steps that they began and their completion, and the
	/// effects of each with their remaining turns.
	/// </summary>
	private static void PrintQuests(Game game, Empire empire) {
		QuestManager questManager = game.Ancillaries.OfType<QuestManager>().First();
		foreach (Quest quest in Services.GetService<IQuestRepositoryService>().Where(quest => quest.EmpireIndex == empire.Index)) {
			Console.WriteLine("    Quest {0} started: {1}{2}", quest.QuestDefinition.Name, string.Join(", ", quest.Steps.Select(step => step.Name + " at turn " + step.BeginTurn)), quest.QuestState == QuestState.Completed ? "; completed with " + quest.QuestDefinition.Reward : string.Empty);
			foreach (QuestEffect effect in questManager.QuestEffects.Where(effect => effect.QuestInstanceID == quest.GUID)) {
				Console.WriteLine("      Effect {0}: {1} turn(s) left", effect.EffectDefinition.Name, effect.RemainingTurns);
			}
		}
	}

	/// <summary>
	/// Prints the contextual diplomatic exchanges that await the empire's answer, or that came back
	/// to it answered, and its contextual diplomacy effects with their remaining turns.
	/// </summary>
	private static void PrintContextualDiplomacy(Empire empire) {
		foreach (ContextualDiplomaticExchange exchange in Services.GetService<IContextualDiplomacyService>().GetExchanges(empire)) {
			Console.WriteLine("    Exchange {0} from {1} to {2}: {3}", exchange.FirstTermName, exchange.FirstEmpire, exchange.SecondEmpire, exchange.CurrentTermDefinition != null ? "awaits the answer of " + empire : (exchange.LastAnswerIsPositive ? "accepted" : "refused"));
		}
		foreach (ActiveContextualDiplomacyEffect effect in empire.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects) {
			Console.WriteLine("    Contextual effect {0} with {1}: {2} turn(s) left", effect.GetLocalizedContent(), effect.OtherEmpire, effect.Duration);
		}
	}

	/// <summary>
	/// Prints an entity action as it starts or ends, with what it does to the game: the node that a
	/// guard holds and its share of the trading routes' income there, the probe that a launch
	/// created and its lifetime, the planet that a destruction left.
	/// </summary>
	private static void PrintEntityAction(object sender, CollectionChangeEventArgs e) {
		EntityAction action = (EntityAction)e.Element;
		string effect = string.Empty;
		Probe probe;
		if (action is GuardEmpireLocalAction) {
			GuardEmpireLocalAction guard = (GuardEmpireLocalAction)action;
			effect = string.Format(": {0} guarded by {1}, income share {2:P0}", guard.GameNode.LocalizedName, string.Join(", ", guard.Fleets), guard.GetLeechPercentage());
		} else if (action is LaunchProbeFleetAction && Services.GetService<IGameEntityRepositoryService>().TryGetValue(((LaunchProbeFleetAction)action).ProbeGUID, out probe)) {
			effect = string.Format(": {0} at {1} heading {2}, {3} turn(s) to live", probe, probe.GalaxyPosition, probe.Direction, probe.RemainingLifetime);
		} else if (action is DestroyPlanetFleetAction) {
			Planet planet = ((DestroyPlanetFleetAction)action).Context_Planet.Planet;
			effect = string.Format(": {0} is now {1}, {2}colonized, maximum population {3}", planet, planet.Type, planet.ColonizedPlanet != null ? string.Empty : "not ", planet.GetPropertyValue("MaximumPopulation"));
		}
		Console.WriteLine("  Turn {0}: {1} {2} {3}{4}", Services.GetService<IEndTurnService>().Turn, action.Initiator, e.Action == CollectionChangeAction.Add ? "starts" : "ends", action.Definition.Name, effect);
	}

	/// <summary>
	/// Prints the empire's relations, its populations with their desires and boosts, and its
	/// colonies with their populations (and the guardians' peace or war descriptors) and their growth
	/// stock against the limit of their next population.
	/// </summary>
	private static void PrintEmpireAffairs(Game game, Empire empire) {
		DepartmentOfForeignAffairs foreignAffairs = empire.GetAgency<DepartmentOfForeignAffairs>();
		foreach (Empire other in game.Empires.Where(other => other != empire)) {
			Console.WriteLine("    Relation with {0}: {1}", other.Name, foreignAffairs.GetDiplomaticRelation(other).State.Name);
		}
		PopulationsManager populationsManager = game.Ancillaries.OfType<PopulationsManager>().First();
		foreach (Population population in empire.GetAgency<DepartmentOfTheInterior>().PopulationsByAffinity.Values) {
			PopulationBoost boost = populationsManager.PopulationBoosts.FirstOrDefault(candidate => candidate.EmpireIndex == empire.Index && candidate.PopulationName == population.Affinity);
			Console.WriteLine("    Population {0}: desires {1}, growth score {2}{3}", population, string.Join(", ", population.ActiveAspirations.Select(desire => desire.Name)), population.GetPropertyValue("GrowthScore"), boost != null ? ", boosted for " + boost.RemainingTurns + " turn(s)" : string.Empty);
		}
		foreach (ColonizedStarSystem colony in empire.GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems) {
			float lowerLimit;
			float upperLimit;
			colony.GetGrowthLimits(out lowerLimit, out upperLimit);
			IEnumerable<string> populations = colony.PopulationsByAffinity.Values.Select(population => population + string.Concat(population.GetSimulationDescriptors().Where(descriptor => descriptor.Type == "GuardianDiplomacy").Select(descriptor => " (" + descriptor.Name + ")")));
			Console.WriteLine("    {0} {1}: {2}; growth stock {3} of {4}", colony.State, colony.LocalizedName, string.Join(", ", populations), colony.GetPropertyValue("SystemGrowthStock"), upperLimit);
		}
	}
}
