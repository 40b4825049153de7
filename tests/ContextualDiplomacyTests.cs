/*
 * Plays scenario games to test the contextual diplomacy service: exchanges that are proposed and
 * answered, the effects they leave counting down and expiring, term cooldowns and availability,
 * the record of neighbour colonization and fleet attacks, the dirty flags those set on relations,
 * and saving and loading the manager. Empire 0 is the United Empire and empire 1 the Sophons
 * throughout. PlayTurn waits for a turn's start to finish. Save writes the manager at version 3
 * into a byte array that the round-trip test compares.
 */
using System;
using System.IO;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Xunit;

public class ContextualDiplomacyTests {
	private static IContextualDiplomacyService Service {
		// Looked up on every use, since each test starts a game with its own services.
		get { return Services.GetService<IContextualDiplomacyService>(); }
	}

	/// <summary>Plays until the turn has begun, and the player can end it.</summary>
	private static void PlayTurn(Game game, int turn) {
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	private static bool IsAvailable(Game game, string termName) {
		// The United Empire's relation toward the Sophons; AvailableContextualTerms is read from
		// the MajorDiplomaticRelation type.
		MajorDiplomaticRelation relation = (MajorDiplomaticRelation)game.Empires[0].GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(1);
		// Term names are compared as strings.
		return relation.AvailableContextualTerms.Any(term => (string)term.Term.Name == termName);
	}

	[Fact]
	public void AnExchangeProposedAndAnsweredCreatesAnEffectThatCountsDownAndExpires() {
		Game game = TestSetup.StartGame(3);
		Empire united = game.Empires[0];
		Empire sophons = game.Empires[1];
		// The United Empire demands a tribute at turn 0; the Sophons refuse it at turn 1.
		ContextualDiplomacyTests.PlayTurn(game, 0);
		// The open demand is listed under the Sophons, who must answer it, and not yet under the
		// United Empire.
		ContextualDiplomaticExchange exchange = Assert.Single(ContextualDiplomacyTests.Service.GetExchanges(sophons));
		Assert.Equal("TermDemandTribute", (string)exchange.CurrentTermDefinition.Name);
		Assert.Same(united, exchange.FirstEmpire);
		Assert.Empty(ContextualDiplomacyTests.Service.GetExchanges(united));

		ContextualDiplomacyTests.PlayTurn(game, 1);
		// Once answered, the same exchange is listed under the United Empire and has no current
		// term left.
		Assert.Same(exchange, Assert.Single(ContextualDiplomacyTests.Service.GetExchanges(united)));
		Assert.Null(exchange.CurrentTermDefinition);
		Assert.False(exchange.LastAnswerIsPositive);
		ActiveContextualDiplomacyEffect unitedEffect = Assert.Single(united.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		ActiveContextualDiplomacyEffect sophonsEffect = Assert.Single(sophons.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		// The refusal gives each side an effect: the inverted type for the empire that demanded,
		// the plain type for the one that refused.
		Assert.Equal(ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystemsInverted, unitedEffect.EffectType);
		Assert.Equal(ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystems, sophonsEffect.EffectType);
		Assert.Same(sophons, unitedEffect.OtherEmpire);
		Assert.Equal("ContextualEffectTributeRefused", unitedEffect.GetLocalizedContent());
		// Duration counts down by one at each turn start: 2 at turn 1, 1 at turn 2, and the
		// effects are gone at turn 3.
		Assert.Equal(2, unitedEffect.Duration);

		// The exchange that is over is released as the turn ends; the effects count down.
		ContextualDiplomacyTests.PlayTurn(game, 2);
		Assert.Null(ContextualDiplomacyTests.Service.GetExchangeByGUID(exchange.GUID));
		IGameEntity entity;
		// The exchange is gone from the entity repository too, not only from the service.
		Assert.False(Services.GetService<IGameEntityRepositoryService>().TryGetValue(exchange.GUID, out entity));
		Assert.Equal(1, unitedEffect.Duration);
		Assert.Equal(1, sophonsEffect.Duration);

		ContextualDiplomacyTests.PlayTurn(game, 3);
		Assert.Empty(united.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		Assert.Empty(sophons.GetAgency<DepartmentOfForeignAffairs>().ActiveContextualDiplomacyEffects);
		// An expired effect no longer refers to its empire.
		Assert.Null(unitedEffect.Empire);
		TestSetup.EndGame();
	}

	[Fact]
	public void ATermOnCooldownIsNotAvailableUntilItsCooldownEnds() {
		Game game = TestSetup.StartGame(3);
		Empire united = game.Empires[0];
		Empire sophons = game.Empires[1];
		DepartmentOfForeignAffairs foreignAffairs = united.GetAgency<DepartmentOfForeignAffairs>();
		ContextualDiplomacyTests.PlayTurn(game, 0);
		// The cooldown of 3 at turn 0 falls by one a turn: it is 1 at turn 2, and at turn 3 it
		// reaches 0 and the term is available again.
		Assert.Equal(3, ContextualDiplomacyTests.Service.GetTermCooldown(Databases.GetDatabase<ContextualDiplomaticTermDefinition>().GetValue("TermDemandTribute"), united, sophons, GameEntityGUID.Zero));
		Assert.False(ContextualDiplomacyTests.IsAvailable(game, "TermDemandTribute"));
		// The tribute's cooldown does not block the trade agreement.
		Assert.True(ContextualDiplomacyTests.IsAvailable(game, "TermTradeAgreement"));
		// The Sophons could not propose a trade agreement: they hold less than 100 Money.
		Assert.False(sophons.GetAgency<DepartmentOfForeignAffairs>().Execute(new OrderStartContextualDiplomaticExchange(1, 0, "TermTradeAgreement")));
		// A trade agreement proposed now is cancelled by the Sophons' war declaration, with its cooldown.
		Assert.True(foreignAffairs.Execute(new OrderStartContextualDiplomaticExchange(0, 1, "TermTradeAgreement")));
		// The cooldown starts when the exchange is proposed, before any answer.
		Assert.True(ContextualDiplomacyTests.Service.IsTermCoolingDown("TermTradeAgreement", united, sophons, GameEntityGUID.Zero));
		ContextualDiplomacyTests.PlayTurn(game, 1);
		Assert.DoesNotContain(ContextualDiplomacyTests.Service.GetExchanges(sophons), exchange => (string)exchange.FirstTermName == "TermTradeAgreement");
		Assert.False(ContextualDiplomacyTests.Service.IsTermCoolingDown("TermTradeAgreement", united, sophons, GameEntityGUID.Zero));

		// The tribute's exchange is over, but its cooldown has a turn left.
		ContextualDiplomacyTests.PlayTurn(game, 2);
		Assert.Equal(1, ContextualDiplomacyTests.Service.GetTermCooldown(Databases.GetDatabase<ContextualDiplomaticTermDefinition>().GetValue("TermDemandTribute"), united, sophons, GameEntityGUID.Zero));
		Assert.False(ContextualDiplomacyTests.IsAvailable(game, "TermDemandTribute"));
		// While the term cools down, an order to propose it is refused.
		Assert.False(foreignAffairs.Execute(new OrderStartContextualDiplomaticExchange(0, 1, "TermDemandTribute")));

		// Once it has run out, the tribute may be demanded again, and paid: a fifth of the Sophons' Money.
		ContextualDiplomacyTests.PlayTurn(game, 3);
		Assert.True(ContextualDiplomacyTests.IsAvailable(game, "TermDemandTribute"));
		float unitedMoney = united.GetPropertyValue("Money");
		float sophonsMoney = sophons.GetPropertyValue("Money");
		Assert.True(foreignAffairs.Execute(new OrderStartContextualDiplomaticExchange(0, 1, "TermDemandTribute")));
		ContextualDiplomaticExchange tribute = Assert.Single(ContextualDiplomacyTests.Service.GetExchanges(sophons));
		// Only the Sophons, who received the demand, may answer it; the United Empire's own answer
		// is refused.
		Assert.False(foreignAffairs.Execute(new OrderRespondToContextualDiplomaticExchange(0, tribute.GUID, "Pay")));
		Assert.True(sophons.GetAgency<DepartmentOfForeignAffairs>().Execute(new OrderRespondToContextualDiplomaticExchange(1, tribute.GUID, "Pay")));
		// sophonsMoney was read before paying, so the tribute is 0.2 of that figure, and exactly
		// that amount moves from one treasury to the other.
		Assert.Equal(sophonsMoney * 0.2f, tribute.DynamicEffectContexts["Money"].Value);
		Assert.Equal(sophonsMoney - tribute.DynamicEffectContexts["Money"].Value, sophons.GetPropertyValue("Money"));
		Assert.Equal(unitedMoney + tribute.DynamicEffectContexts["Money"].Value, united.GetPropertyValue("Money"));
		Assert.True(tribute.LastAnswerIsPositive);
		TestSetup.EndGame();
	}

	[Fact]
	public void AResetForTheEmpireItselfIsRefusedAndChangesNothing() {
		Game game = TestSetup.StartGame(1);
		Empire united = game.Empires[0];
		Empire sophons = game.Empires[1];
		ContextualDiplomacyTests.PlayTurn(game, 0);
		// The United Empire settles Sheliak, beside the Sophons' Vega.
		StarSystemNode sheliak = game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == "Sheliak");
		Assert.True(united.GetAgency<DepartmentOfTheInterior>().Execute(new OrderColonizeStarSystem(0, sheliak)));
		// The Sophons saw a neighbour colonize this turn, 0 turns ago; the United Empire has no
		// such record, which reads as int.MaxValue.
		Assert.Equal(0, ContextualDiplomacyTests.Service.GetTurnsSinceLastNeighbourColonization(sophons, united));
		Assert.Equal(int.MaxValue, ContextualDiplomacyTests.Service.GetTurnsSinceLastNeighbourColonization(united, sophons));

		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		ContextualDiplomacyTests.Service.ResetTurnOfLastNeighbourColonization(sophons, sophons);
		Console.SetError(error);
		Assert.Contains("Sophons is not a valid empire for empire history reset.", log.ToString());
		Assert.Equal(0, ContextualDiplomacyTests.Service.GetTurnsSinceLastNeighbourColonization(sophons, united));
		Assert.Equal(int.MaxValue, ContextualDiplomacyTests.Service.GetTurnsSinceLastNeighbourColonization(sophons, sophons));
		ContextualDiplomacyTests.Service.ResetTurnOfLastNeighbourColonization(sophons, united);
		// A valid reset sets the record back to int.MaxValue, as if that neighbour had never
		// colonized.
		Assert.Equal(int.MaxValue, ContextualDiplomacyTests.Service.GetTurnsSinceLastNeighbourColonization(sophons, united));
		TestSetup.EndGame();
	}

	[Fact]
	public void TheInfluenceOfAnEmpiresFleetsMarksTheRelationsTowardIt() {
		Game game = TestSetup.StartGame(1);
		ContextualDiplomacyTests.PlayTurn(game, 0);
		MajorDiplomaticRelation towardSophons = (MajorDiplomaticRelation)game.Empires[0].GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(1);
		MajorDiplomaticRelation towardUnited = (MajorDiplomaticRelation)game.Empires[1].GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(0);
		Fleet devastator = game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets.First(fleet => (string)fleet.Name == "Devastator");
		// Docking a Sophons fleet at the United Empire's colony marks only the United Empire's
		// relation toward the Sophons.
		devastator.DockAt(game.Empires[0].GetAgency<DepartmentOfTheInterior>().ColonizedStarSystems[0].Node);
		// DirtyFlag holds exactly that one bit, compared as an int.
		Assert.Equal((int)ContextualDiplomacyFlag.FleetInfluenceChanged, towardSophons.DirtyFlag);
		// The Sophons' relation toward the United Empire stays at 0.
		Assert.Equal(0, towardUnited.DirtyFlag);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheFleetsOfABattleFoughtReportTheirAttackAndMarkTheTermsThatNameIt() {
		Game game = TestSetup.StartGame(2);
		MajorDiplomaticRelation towardSophons = (MajorDiplomaticRelation)game.Empires[0].GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(1);
		// The home guard and the Sophons' raiders fight at Deneb as turn 1 ends: each side attacked
		// the other then, and the tribute, whose condition names the attack, is looked at again as
		// the next turn begins.
		TestSetup.PlayUntil(() => game.Turn == 2);
		// The fight was at turn 1 and this is turn 2, so the last attack was 1 turn ago, both
		// ways.
		Assert.Equal(1, ContextualDiplomacyTests.Service.GetTurnsSinceLastFleetAttack(game.Empires[0], game.Empires[1]));
		Assert.Equal(1, ContextualDiplomacyTests.Service.GetTurnsSinceLastFleetAttack(game.Empires[1], game.Empires[0]));
		// Masked, since other flags may be set alongside FleetAttacked.
		Assert.Equal((int)ContextualDiplomacyFlag.FleetAttacked, towardSophons.DirtyFlag & (int)ContextualDiplomacyFlag.FleetAttacked);
		ContextualDiplomacyTests.PlayTurn(game, 2);
		// After turn 2's start has run, no flag is left.
		Assert.Equal(0, towardSophons.DirtyFlag);
		TestSetup.EndGame();
	}

	[Fact]
	public void TheManagersStateAndTheEffectsSavedAndLoadedBackAreEqual() {
		Game game = TestSetup.StartGame(3);
		ContextualDiplomacyManager manager = game.Ancillaries.OfType<ContextualDiplomacyManager>().Single();
		DepartmentOfForeignAffairs foreignAffairs = game.Empires[0].GetAgency<DepartmentOfForeignAffairs>();
		ContextualDiplomacyTests.PlayTurn(game, 0);
		ContextualDiplomaticExchange exchange = Assert.Single(ContextualDiplomacyTests.Service.GetExchanges(game.Empires[1]));
		// Records an attack at turn 0 and marks a term as no longer new, so the saved state holds
		// more than the exchange.
		Services.GetService<IEventService>().Notify(new EventFleetHasAttackedAnEnemy(game.Empires[1], game.Empires[0], false));
		ContextualDiplomacyTests.Service.NotifyTermNoLongerNewlyAvailable("TermTradeAgreement", game.Empires[0], game.Empires[1], GameEntityGUID.Zero);
		// The manager is saved at turn 0; the effects are saved separately at turn 1, after the
		// tribute's refusal has created them.
		byte[] saved = ContextualDiplomacyTests.Save(manager);
		ContextualDiplomacyTests.PlayTurn(game, 1);
		MemoryStream savedEffects = new MemoryStream();
		using (BinarySerializer serializer = new BinarySerializer(savedEffects, Serializer.SerializationMode.Write, new BinarySerializer.Settings(true))) {
			foreignAffairs.SerializeElements(serializer, null);
		}

		ContextualDiplomacyTests.PlayTurn(game, 3);
		// By turn 3 the manager's state has moved on from the saved bytes.
		Assert.NotEqual(saved, ContextualDiplomacyTests.Save(manager));
		// Reads the turn-0 state into the same manager, replacing what it holds; LoadGame, run as
		// a coroutine, follows the read.
		using (BinarySerializer serializer = new BinarySerializer(new MemoryStream(saved), Serializer.SerializationMode.Read, new BinarySerializer.Settings(false))) {
			manager.SerializeElements(serializer, new Version3());
		}
		TestSetup.Run(manager.LoadGame(game));
		// Writing again gives the same bytes, so the round trip keeps everything the manager
		// saves.
		Assert.Equal(saved, ContextualDiplomacyTests.Save(manager));
		ContextualDiplomaticExchange loaded = ContextualDiplomacyTests.Service.GetExchangeByGUID(exchange.GUID);
		// The loaded exchange refers to the game's own United Empire object.
		Assert.Same(game.Empires[0], loaded.FirstEmpire);
		Assert.Equal("TermDemandTribute", (string)loaded.CurrentTermDefinition.Name);
		IGameEntity entity;
		// It is back in the entity repository, from which the turn-2 release had taken it.
		Assert.True(Services.GetService<IGameEntityRepositoryService>().TryGetValue(exchange.GUID, out entity));
		// The attack recorded at turn 0 is 3 turns old at turn 3.
		Assert.Equal(3, ContextualDiplomacyTests.Service.GetTurnsSinceLastFleetAttack(game.Empires[0], game.Empires[1]));
		Assert.False(ContextualDiplomacyTests.Service.IsTermNewlyAvailable("TermTradeAgreement", game.Empires[0], game.Empires[1], GameEntityGUID.Zero));

		// The effects from turn 1 expired at turn 3, so the list is empty before they are read
		// back.
		Assert.Empty(foreignAffairs.ActiveContextualDiplomacyEffects);
		savedEffects.Seek(0L, SeekOrigin.Begin);
		using (BinarySerializer serializer = new BinarySerializer(savedEffects, Serializer.SerializationMode.Read, new BinarySerializer.Settings(false))) {
			foreignAffairs.SerializeElements(serializer, null);
		}
		ActiveContextualDiplomacyEffect effect = Assert.Single(foreignAffairs.ActiveContextualDiplomacyEffects);
		Assert.Same(game.Empires[0], effect.Empire);
		Assert.Same(game.Empires[1], effect.OtherEmpire);
		Assert.Equal(ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystemsInverted, effect.EffectType);
		Assert.Equal("ContextualEffectTributeRefused", effect.Content);
		// The loaded effect keeps the Duration of 2 it had when saved at turn 1.
		Assert.Equal(2, effect.Duration);
		TestSetup.EndGame();
	}

	[Fact]
	public void AColonyFoundedDuringATurnRefreshesTheTermsThatColonizationCallsForWithinTheTurn() {
		// This game uses the terms data in Data/ContextualTerms.xml.
		Game game = TestSetup.StartGame("Data/ContextualTerms.xml", 1);
		ContextualDiplomacyTests.PlayTurn(game, 0);
		GameServer gameServer = ((GameManager)Services.GetService<IGameService>()).GameServer;
		// The Sophons launch their probe: it leaves them 95 Money, yet their trade agreement toward
		// the United Empire, looked at as the turn began, is still offered.
		Fleet vanguard = game.Empires[1].GetAgency<DepartmentOfDefense>().Fleets[0];
		EntityActionDefinition launch = EntityActionDefinition.GetEntityActionDefinition("LaunchProbeFleetAction");
		Ticket ticket;
		// The order goes to the GameServer through a PlayerController, and its ticket is raised
		// once the server has handled it.
		new PlayerController(game.Empires[1], gameServer).PostOrder(new OrderEntityAction(1, launch, vanguard, launch.BuildEntityActionContext(vanguard, new UnityEngine.Vector3(-5f, 0f, -5f))), out ticket, null);
		// Waits for both the ticket and an empty order queue, so no order is still pending.
		TestSetup.PlayUntil(() => ticket.IsRaised && !gameServer.HasPendingOrders);
		MajorDiplomaticRelation towardUnited = (MajorDiplomaticRelation)game.Empires[1].GetAgency<DepartmentOfForeignAffairs>().GetDiplomaticRelation(0);
		Assert.Equal(95f, game.Empires[1].GetPropertyValue("Money"));
		Assert.Contains(towardUnited.AvailableContextualTerms, term => (string)term.Term.Name == "TermTradeAgreement");

		// The United Empire founds a colony at Sadr: the Sophons' terms toward it follow in that turn.
		int changedAtTurn = -1;
		// changedAtTurn stays -1 until the event fires; the handler keeps the turn it fired in.
		game.Ancillaries.OfType<ContextualDiplomacyManager>().Single().TermAvailabilityChange += (sender, e) => changedAtTurn = game.Turn;
		StarSystemNode sadr = game.Galaxy.Constellations.SelectMany(constellation => constellation.StarSystems).First(node => (string)node.Name == "Sadr");
		new PlayerController(game.Empires[0], gameServer).PostOrder(new OrderColonizeStarSystem(0, sadr), out ticket, null);
		TestSetup.PlayUntil(() => changedAtTurn != -1);
		// The value 0 means the terms were refreshed in the same turn as the colonization, not at
		// the next turn start.
		Assert.Equal(0, changedAtTurn);
		// With 95 Money, below the 100 that the cooldown test names for proposing it, the trade
		// agreement is no longer offered.
		Assert.DoesNotContain(towardUnited.AvailableContextualTerms, term => (string)term.Term.Name == "TermTradeAgreement");
		TestSetup.EndGame();
	}

	private static byte[] Save(ContextualDiplomacyManager manager) {
		MemoryStream stream = new MemoryStream();
		// The bytes are taken after the using block has closed the serializer.
		using (BinarySerializer serializer = new BinarySerializer(stream, Serializer.SerializationMode.Write, new BinarySerializer.Settings(true))) {
			manager.SerializeElements(serializer, new Version3());
		}
		return stream.ToArray();
	}

	/// <summary>The manager's serialization version.</summary>
	private class Version3 : IVersionProvider {
		/// <summary>
		/// The same fixed 3 is used to write and to read back, so both sides agree on the format.
		/// </summary>
		public uint GetVersionNumber() {
			return 3;
		}
	}
}
