using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

/// <summary>
/// The game: its galaxy, its empires and its turn, with one ancillary of each GameAncillary class
/// of the build. It is the container in which the ancillaries publish their services.
/// </summary>
public class Game : IGame, IServiceContainer {
	private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

	public Game(Galaxy galaxy, Empire[] empires) {
		this.Galaxy = galaxy;
		this.Empires = empires;
		this.Ancillaries = typeof(GameAncillary).Assembly.GetTypes()
			.Where(type => type.IsSubclassOf(typeof(GameAncillary)) && !type.IsAbstract)
			.OrderBy(type => type.Name, StringComparer.Ordinal)
			.Select(type => (GameAncillary)Activator.CreateInstance(type))
			.ToArray();
		foreach (GameAncillary ancillary in this.Ancillaries) {
			ancillary.Game = this;
		}
	}

	public GameAncillary[] Ancillaries { get; private set; }

	public Galaxy Galaxy { get; private set; }

	public Empire[] Empires { get; private set; }

	public IEnumerable<MajorEmpire> EnumerableMajorEmpires {
		get { return this.Empires.OfType<MajorEmpire>(); }
	}

	public IEnumerable<MajorEmpire> EnumerableNonEliminatedMajorEmpires {
		get { return this.EnumerableMajorEmpires.Where(empire => !empire.HasBeenEliminated); }
	}

	public int MajorEmpiresCount {
		get { return this.EnumerableMajorEmpires.Count(); }
	}

	public int Turn { get; internal set; }

	/// <summary>The game's time, in seconds since the program began.</summary>
	public static double Time {
		get { return Game.clock.Elapsed.TotalSeconds; }
	}

	public StaticString GameDifficulty { get; set; }

	public StaticString GameSpeed { get; set; }

	public bool EndGameSummaryAlreadySaved { get; set; }

	/// <summary>The game that the game service holds, if any.</summary>
	public static Game GetGame() {
		IGameService gameService = Services.GetService<IGameService>();
		return gameService != null ? gameService.Game as Game : null;
	}

	public static void Log(string format, params object[] args) {
		Diagnostics.Log("[Game] " + format, args);
	}

	public static void LogWarning(string format, params object[] args) {
		Diagnostics.LogWarning("[Game] " + format, args);
	}

	public static void LogError(string format, params object[] args) {
		Diagnostics.LogError("[Game] " + format, args);
	}

	public static void LogException(Exception exception) {
		Diagnostics.LogError("[Game] {0}", exception);
	}

	public static void Assert(bool condition, string format = "Assertion failed.", params object[] args) {
		Diagnostics.Assert(condition, "[Game] " + format, args);
	}

	public static void AssertNotNull(object value) {
		Diagnostics.Assert(value != null, "[Game] A value is null.");
	}

	public static void AssertNotNull<T>(T value) where T : class {
		Game.AssertNotNull((object)value);
	}

	/// <summary>
	/// Ends the current turn: the turn number moves on, and the statistics recording gets the
	/// snapshot of the turn that ended, with a child snapshot of statistics per major empire.
	/// </summary>
	public void EndTurn() {
		this.Turn++;
		IGameStatisticsManagementService gameStatisticsManagementService = Services.GetService<IGameStatisticsManagementService>();
		Snapshot snapshot = gameStatisticsManagementService.TakeSnapshot(this.Turn);
		if (snapshot != null) {
			foreach (MajorEmpire empire in this.EnumerableMajorEmpires) {
				gameStatisticsManagementService.FillEmpireSnapshot(snapshot.TakeSnapshot(empire.Name), empire);
			}
		}
	}

	void IServiceContainer.AddService<T>(T service) {
		Services.AddService<T>(service);
	}

	void IServiceContainer.RemoveService<T>() {
		Services.RemoveService<T>();
	}
}
