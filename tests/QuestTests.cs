/*
 * Exercises the quest manager across played turns of started scenarios: a quest triggering,
 * stepping and completing; a timed quest effect counting down and being removed; a duplicate
 * effect being rejected; and the binary save and load of quests and effects. Quests are reached
 * through the quest repository service, and effects through the single QuestManager among the
 * game's ancillaries. The save test writes the manager's elements to a memory stream on turn 1,
 * plays another turn, rewinds and reads them back, so the assertions see the turn-1 state. The
 * last test uses reflection to run the public static methods that the manager marks as unit tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Amplitude.Serialization;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui.SimulationEffect;
using Xunit;

public class QuestTests {
	/// <summary>Plays until the turn has begun, and the player can end it.</summary>
	private static void PlayTurn(Game game, int turn) {
		TestSetup.PlayUntil(() => game.Turn == turn && Services.GetService<IEndTurnService>().CanEndTurn());
	}

	[Fact]
	public void AQuestStartsOnItsTriggerGoesStepByStepAndCompletesWithItsReward() {
		Game game = TestSetup.StartGame(3);
		IQuestRepositoryService quests = Services.GetService<IQuestRepositoryService>();
		// The quest wants an empire of 5 population: the United Empire has 4 until its first turn.
		QuestTests.PlayTurn(game, 0);
		// The repository is enumerable and still empty on turn 0, because the trigger condition is
		// not met yet.
		Assert.Empty(quests);
		QuestTests.PlayTurn(game, 1);
		Quest quest = Assert.Single(quests);
		Assert.Equal(0, quest.EmpireIndex);
		Assert.Equal("StepTraceTheSignal", quest.GetCurrentStep().Name);
		// GetCurrentEvents(0) lists empire 0's running quests, and a quest leaves that list once
		// it completes.
		Assert.Same(quest, Assert.Single(quests.GetCurrentEvents(0)));
		QuestTests.PlayTurn(game, 2);
		Assert.Equal(new[] { "StepTraceTheSignal", "StepAnswerTheSignal" }, quest.Steps.Select(step => step.Name));
		Assert.Equal(QuestState.InProgress, quest.QuestState);
		QuestTests.PlayTurn(game, 3);
		Assert.Equal(QuestState.Completed, quest.QuestState);
		Assert.DoesNotContain(quest, quests.GetCurrentEvents(0));
		// Completion grants the reward, so Prestige reads 50.
		Assert.Equal(50f, game.Empires[0].GetPropertyValue("Prestige"));
		// It started once.
		Assert.Single(quests, other => other.QuestDefinition == quest.QuestDefinition);
		TestSetup.EndGame();
	}

	[Fact]
	public void AQuestEffectCountsDownAndIsRemovedWithItsDescriptor() {
		Game game = TestSetup.StartGame(3);
		QuestManager questManager = game.Ancillaries.OfType<QuestManager>().Single();
		Empire empire = game.Empires[0];
		DepartmentOfTheInterior department = empire.GetAgency<DepartmentOfTheInterior>();
		Population population = department.ColonizedStarSystems[0].PlanetsColonized[0].GetPopulationByAffinity("AffinityUnitedEmpire");
		List<EventQuestEffectFinished> finished = new List<EventQuestEffectFinished>();
		// Every raised event reaches this handler, and the OfType filter keeps only
		// EventQuestEffectFinished, so the list records effect endings alone.
		Services.GetService<IEventService>().EventRaised += (sender, e) => finished.AddRange(new[] { e.RaisedEvent }.OfType<EventQuestEffectFinished>());
		QuestTests.PlayTurn(game, 1);
		QuestEffect effect = Assert.Single(questManager.QuestEffects);
		// Worked example: 2 remaining turns on turn 1, 1 on turn 2, and the effect is removed on
		// turn 3 with exactly one finished event raised.
		Assert.Equal(2, effect.RemainingTurns);
		Assert.Contains(empire.GetSimulationDescriptors(), descriptor => descriptor.Name == "QuestSignalInspiration");
		// Science reads 60 while the effect's descriptor is present and 40 once it is removed, so
		// the effect adds 20 here.
		Assert.Equal(60f, empire.GetPropertyValue("Science"));
		// The department of the interior lists the effect among those on its populations.
		List<EffectDescription> descriptions = new List<EffectDescription>();
		// The method appends to the list passed by ref and does not clear it first.
		department.FillQuestPopulationEffects(population, ref descriptions);
		Assert.Contains(descriptions, description => description.Property == "Happiness" && description.Turns == 2);
		QuestTests.PlayTurn(game, 2);
		Assert.Equal(1, effect.RemainingTurns);
		Assert.Empty(finished);

		QuestTests.PlayTurn(game, 3);
		Assert.Empty(questManager.QuestEffects);
		Assert.DoesNotContain(empire.GetSimulationDescriptors(), descriptor => descriptor.Name == "QuestSignalInspiration");
		Assert.Equal(40f, empire.GetPropertyValue("Science"));
		Assert.Same(effect, Assert.Single(finished).QuestEffect);
		IGameEntity entity;
		// When the effect ends, its GUID is also dropped from the entity repository.
		Assert.False(Services.GetService<IGameEntityRepositoryService>().TryGetValue(effect.GUID, out entity));
		// The list is cleared so that the second fill shows only what the department adds now.
		descriptions.Clear();
		department.FillQuestPopulationEffects(population, ref descriptions);
		Assert.Empty(descriptions);
		TestSetup.EndGame();
	}

	[Fact]
	public void AddingAnEffectTwiceKeepsTheFirstAndLogs() {
		Game game = TestSetup.StartGame(1);
		QuestManager questManager = game.Ancillaries.OfType<QuestManager>().Single();
		GameEntityGUID guid = Services.GetService<IGameEntityRepositoryService>().GenerateGUID();
		// The first effect is tied to quest instance 7 and targets empire 1.
		questManager.AddEffect(guid, 7UL, "QuestEffectSignalInspiration", new QuestEffectContextEntities(new[] { game.Empires[1].GUID }));
		QuestEffect first = questManager.GetEffect(guid);
		TextWriter error = System.Console.Error;
		StringWriter log = new StringWriter();
		System.Console.SetError(log);
		// The same GUID again, now with instance 8 and targeting empire 0: this is logged and
		// ignored, so the first effect stays and empire 0 gets no descriptor.
		questManager.AddEffect(guid, 8UL, "QuestEffectSignalInspiration", new QuestEffectContextEntities(new[] { game.Empires[0].GUID }));
		System.Console.SetError(error);
		Assert.Contains("Cannot add quest effect QuestEffectSignalInspiration, effect already exists!", log.ToString());
		Assert.Same(first, questManager.GetEffect(guid));
		Assert.Equal(7UL, first.QuestInstanceID);
		Assert.DoesNotContain(game.Empires[0].GetSimulationDescriptors(), descriptor => descriptor.Name == "QuestSignalInspiration");
		TestSetup.EndGame();
	}

	[Fact]
	public void SavedQuestsAndEffectsLoadBack() {
		Game game = TestSetup.StartGame(2);
		QuestManager questManager = game.Ancillaries.OfType<QuestManager>().Single();
		QuestTests.PlayTurn(game, 1);
		MemoryStream stream = new MemoryStream();
		using (BinarySerializer serializer = new BinarySerializer(stream, Serializer.SerializationMode.Write, new BinarySerializer.Settings(true))) {
			// The using block ends the writer before the stream is rewound and read.
			questManager.SerializeElements(serializer, null);
		}
		// Playing turn 2 between the write and the read makes the load observable: afterwards the
		// quest is back to its first step only and the effect is back to 2 remaining turns.
		QuestTests.PlayTurn(game, 2);
		stream.Seek(0L, SeekOrigin.Begin);
		using (BinarySerializer serializer = new BinarySerializer(stream, Serializer.SerializationMode.Read, new BinarySerializer.Settings(true))) {
			questManager.SerializeElements(serializer, null);
		}
		Quest quest = Assert.Single(Services.GetService<IQuestRepositoryService>());
		Assert.Equal(new[] { "StepTraceTheSignal" }, quest.Steps.Select(step => step.Name));
		Assert.Equal("NarrativeEventDistressSignal", (string)quest.QuestDefinition.Name);
		// Loading resolves the empire variable to the same Empire instance, not to a copy.
		Assert.Same(game.Empires[0], quest.Variables.Single(variable => variable.Name == QuestManager.EmpireVarName).Object);
		QuestEffect effect = Assert.Single(questManager.QuestEffects);
		Assert.Equal(2, effect.RemainingTurns);
		Assert.Equal(new[] { game.Empires[0].GUID }, ((QuestEffectContextEntities)effect.Context).EntityGUIDs);
		IGameEntity entity;
		// Loading registers the effect's GUID in the entity repository again.
		Assert.True(Services.GetService<IGameEntityRepositoryService>().TryGetValue(effect.GUID, out entity));
		TestSetup.EndGame();
	}

	[Fact]
	public void TheQuestManagersOwnUnitTestsPass() {
		TestSetup.StartGame(1);
		MethodInfo[] unitTests = typeof(QuestManager).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(method => method.IsDefined(typeof(Amplitude.Test.UnitTestMethodAttribute))).ToArray();
		// Exactly two methods carry the attribute; they are invoked with no target and no
		// arguments, and any exception they throw fails this test.
		Assert.Equal(2, unitTests.Length);
		foreach (MethodInfo unitTest in unitTests) {
			unitTest.Invoke(null, null);
		}
		TestSetup.EndGame();
	}
}
