/*
 * Tests the game statistics feature end to end. The first test plays a two-empire game and reads
 * per-turn values from the nested snapshots (turn, then empire, then statistic). It ends the game,
 * checks that the summary file is written and then read back with the same data, and deletes it.
 * The second test checks that no snapshot is taken without a game and that an expression statistic
 * reports failure instead of a value when it names an unregistered object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using InterpreterContext = Amplitude.Unity.Framework.InterpreterContext;
using Services = Amplitude.Unity.Framework.Services;
using UnityEngine;
using Xunit;

public class StatisticsTests {
	/// <summary>
	/// Walks the snapshot tree one level per lookup; each Assert.True stops the test at the first
	/// missing level, so a missing turn, empire or statistic is reported instead of returning an
	/// unread value.
	/// </summary>
	private static float Read(Snapshot root, int turn, string empire, string statistic) {
		Snapshot turnSnapshot;
		Snapshot empireSnapshot;
		float value;
		Assert.True(root.TryGetSnapshot(string.Format(GameStatisticsManager.TurnSnapshotId, turn), out turnSnapshot));
		Assert.True(turnSnapshot.TryGetSnapshot(empire, out empireSnapshot));
		Assert.True(empireSnapshot.TryRead(statistic, out value));
		return value;
	}

	[Fact]
	public void TurnSnapshotsFollowTheEmpiresAndTheEndGameSummaryRoundTrips() {
		string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string cloudDirectory = EndlessSpace2Application.CloudEndGameSummaryDirectory;
		// Points summary output at a fresh random temp folder so files from other runs cannot
		// affect the single-summary and file-existence checks.
		EndlessSpace2Application.CloudEndGameSummaryDirectory = directory;
		try {
			Game game = TestSetup.StartGame(2);
			IGameStatisticsManagementService statistics = Services.GetService<IGameStatisticsManagementService>();
			// Money is set during turn 1, so the turn 1 value of 30 is taken before the change and
			// the turn 2 value of 40 after it.
			TestSetup.PlayUntil(() => game.Turn == 1);
			game.Empires[0].SimulationObject.SetPropertyBaseValue("Money", 200f);
			TestSetup.PlayUntil(() => game.Turn == 2);

			// The empire's population is that of its colonies: four of its own, grown by one in the
			// first turn, and a guardian.
			Assert.Equal(5f, StatisticsTests.Read(statistics.Snapshot, 1, "UnitedEmpire", "EmpirePopulation"));
			Assert.Equal(30f, StatisticsTests.Read(statistics.Snapshot, 1, "UnitedEmpire", "EmpireMoneyPerPopulation"));
			Assert.Equal(40f, StatisticsTests.Read(statistics.Snapshot, 2, "UnitedEmpire", "EmpireMoneyPerPopulation"));
			Assert.Equal(170f, StatisticsTests.Read(statistics.Snapshot, 2, "Sophons", "EmpireResearch"));
			// The list is fetched before the game ends; ending the game is what adds the summary
			// to it.
			IList<EndGameSummary> guiSummaries = ((GuiWrapperProvider)Gui.GuiWrapperProviderService).GuiEndGameSummaries;
			TestSetup.EndGame();
			EndGameSummary saved = Assert.Single(guiSummaries);
			string file = Path.Combine(directory, saved.Name + ".bin");
			Assert.True(File.Exists(file));

			// The next application's job reads the summary back.
			TestSetup.StartGame(1);
			statistics = Services.GetService<IGameStatisticsManagementService>();
			// Plays on until the new game has loaded the saved summary, so the checks below never
			// see an empty list.
			TestSetup.PlayUntil(() => statistics.EndGameSummaries.Count == 1);
			EndGameSummary loaded = statistics.EndGameSummaries[0];
			// Comparing two arrays checks every field in one assertion, and TurnNb is 2 because
			// the first game ended on turn 2.
			Assert.Equal(new object[] { saved.Name, saved.Date, 2, "Single", false, true }, new object[] { loaded.Name, loaded.Date, loaded.TurnNb, loaded.GameSessionMode, loaded.IsModded, loaded.GameInProgress });
			Assert.Equal("VictoryConditionScore", (string)loaded.AchievedVictory.Name);
			Assert.Equal(new[] { "UnitedEmpire", "Sophons" }, loaded.Empires.Select(empire => (string)empire.Name));
			Assert.Equal("UnitedEmpire", (string)loaded.PlayerEmpire.Name);
			Assert.Equal(1, loaded.FindEmpireIndexFromName("Sophons"));
			Assert.Equal(40f, StatisticsTests.Read(loaded.EndGameSnapshot, 2, "UnitedEmpire", "EmpireMoneyPerPopulation"));
			Assert.True(loaded.EndGameSnapshot.IsReadOnly);

			// Deleting a summary also removes its file on disk.
			statistics.DeleteEndGameSummary(loaded);
			Assert.False(File.Exists(file));
			TestSetup.EndGame();
		} finally {
			// Restores the shared static folder even when an assertion fails, so later tests write
			// to the usual place.
			EndlessSpace2Application.CloudEndGameSummaryDirectory = cloudDirectory;
			Directory.Delete(directory, true);
		}
	}

	[Fact]
	public void NothingIsRecordedOutsideAGameAndUnreadableStatisticsAreLeftOut() {
		GameObject gameObject = new GameObject("Statistics");
		GameStatisticsManager manager = gameObject.AddComponent<GameStatisticsManager>();
		// No game is running, so the manager returns null instead of a snapshot.
		Assert.Null(manager.TakeSnapshot(1));

		InterpreterBasedGameStatisticDefinition definition = new InterpreterBasedGameStatisticDefinition { XmlSerializableInterperterExpression = "Fleet.Speed * 2" };
		InterpreterContext context = new InterpreterContext();
		context.Register("Empire", new MajorEmpire(0, "UnitedEmpire").SimulationObject);
		float value;
		// Only "Empire" is registered in the context, so an expression that uses "Fleet" makes
		// TryGetValue return false.
		Assert.False(definition.TryGetValue(context, out value));
		definition.XmlSerializableInterperterExpression = "Empire.Population + 2 * 3";
		Assert.True(definition.TryGetValue(context, out value));
		// The new empire's population is 0 here, so 0 + 2 * 3 gives 6.
		Assert.Equal(6f, value);
		Object.Destroy(gameObject);
	}
}
