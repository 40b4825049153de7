/*
 * Records a finished or ongoing game for later display and serializes it. The Game constructor
 * captures the data: the victory state, the alliances, one offline empire per major empire, the
 * session settings and modding status, and a statistics snapshot, and it then saves the summary at
 * most once per game. The parameterless constructor and the Serialize methods rebuild a stored
 * summary. Read-side helpers find the player, other empires, empire indices and alliance
 * membership.
 */
using System;
using System.Collections.Generic;
using Amplitude;
using Amplitude.Collections;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Session;

[SerializationVersion(1)]
public class EndGameSummary : ISerializable
{
	#region Serialized Fields

	private MetaplotState metaplotState;

	private bool metaplotSuccess;

	private StaticString achievedVictoryName;

	#endregion

	/// <summary>
	/// Cache for AchievedVictory, filled on first successful database lookup from
	/// achievedVictoryName.
	/// </summary>
	private VictoryConditionDefinition privateAchievedVictory;

	/// <summary>
	/// Each entry pairs an alliance's localized name with its members' empire indices. It is not
	/// written by the serializer, so a deserialized summary leaves it null.
	/// </summary>
	private Pair<string, int[]>[] alliances;

	public EndGameSummary()
	{
		// Gives older data, which has no GameSessionMode element, a default mode.
		this.GameSessionMode = SessionMode.Default.ToString();
	}

	public EndGameSummary(Game game)
	{
		DateTime now = DateTime.Now;
		// The date is stored as DateTime.ToBinary and the name is derived from the same local
		// time.
		this.Date = now.ToBinary();
		this.Name = "EndGameSummary_" + now.ToString("#yyyyMMdd_@HHmmss");

		// Fetch victory management service
		IVictoryManagementService victoryManagementService = Services.GetService<IVictoryManagementService>();
		Game.AssertNotNull(victoryManagementService);

		// Refresh the empire ranks and determin wether the game is still in progress (no achieved victory)
		victoryManagementService.ClientRefreshEmpireRanks();
		// With no achieved victory the game counts as in progress and records the default
		// victory's name instead.
		if (victoryManagementService.AchievedVictory == null)
		{
			this.GameInProgress = true;
			this.achievedVictoryName = victoryManagementService.DefaultVictory.Name;
		}
		else
		{
			this.GameInProgress = false;
			this.achievedVictoryName = victoryManagementService.AchievedVictory.Name;
		}

		// Refresh the alliances
		IAllianceRepositoryService allianceRepositoryService = Services.GetService<IAllianceRepositoryService>();
		Game.Assert(allianceRepositoryService != null);
		if (allianceRepositoryService != null)
		{
			this.alliances = new Pair<string, int[]>[allianceRepositoryService.AllianceCount];
			int i = 0;
			foreach (Alliance alliance in allianceRepositoryService)
			{
				Pair<string, int[]> allianceData = new Pair<string, int[]>();
				allianceData.First = alliance.LocalizedName;
				allianceData.Second = new int[alliance.EmpireCount];

				int j = 0;
				IEnumerator<AllianceEmpire> allianceEmpires = alliance.AllianceEmpires;
				while (allianceEmpires.MoveNext())
				{
					allianceData.Second[j++] = allianceEmpires.Current.Empire.Index;
				}

				this.alliances[i++] = allianceData;
			}
		}

		// Initialize empires
		this.InitializeOfflineEmpires(game);

		// Copy main session data
		this.GameDifficulty = game.GameDifficulty;
		this.GameSpeed = game.GameSpeed;
		this.TurnNb = game.Turn;

		ISessionService sessionService = Services.GetService<ISessionService>();
		if (sessionService != null && sessionService.Session != null)
		{
			this.GameSessionMode = sessionService.Session.SessionMode.ToString();
		}

		// Check mod status
		IRuntimeService runtimeService = Services.GetService<IRuntimeService>();
		var configurations = runtimeService.Runtime.Configuration;
		// The game counts as unmodded only when exactly one module is configured and it is the
		// vanilla module; any extra module marks it modded.
		if (configurations.Length == 1 && configurations[0].ModuleName == runtimeService.VanillaModuleName)
		{
			this.IsModded = false;
		}
		else
		{
			this.IsModded = true;
		}

		// Save the EndGameSnapshot
		IGameStatisticsManagementService gameStatisticsManagementService = Services.GetService<IGameStatisticsManagementService>();
		this.EndGameSnapshot = new EndGameSnapshot(gameStatisticsManagementService.Snapshot);

		// Here we don't want to save endgame summary twice
		if (game.EndGameSummaryAlreadySaved == false && Amplitude.Unity.Framework.Application.Preferences.EnableModdingTools == false)
		{
			gameStatisticsManagementService.SaveEndGameSummary(this);
			game.EndGameSummaryAlreadySaved = true;
		}
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
	{
		this.Name = serializer.SerializeAttribute("Name", this.Name);
		this.Date = serializer.SerializeAttribute("Date", this.Date);
		this.IsModded = serializer.SerializeAttribute("IsModded", this.IsModded);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
	{
		this.TurnNb = serializer.SerializeElement("TurnNb", this.TurnNb);
		this.PlayerIndex = serializer.SerializeElement("PlayerIndex", this.PlayerIndex);
		this.GameInProgress = serializer.SerializeElement("GameInProgress", this.GameInProgress);
		this.GameDifficulty = serializer.SerializeElement("GameDifficulty", this.GameDifficulty);
		this.GameSpeed = serializer.SerializeElement("GameSpeed", this.GameSpeed);
		this.achievedVictoryName = serializer.SerializeElement("AchievedVictory", this.achievedVictoryName);
		this.Empires = serializer.SerializeElement("Empires", this.Empires);
		this.metaplotState = serializer.SerializeElement("MetaplotState", this.metaplotState);
		this.metaplotSuccess = serializer.SerializeElement("MetaplotSuccess", this.metaplotSuccess);
		this.EndGameSnapshot = serializer.SerializeElement("EndGameSnapshot", this.EndGameSnapshot);

		// GameSessionMode exists only from version 1, so older data keeps the value set by the
		// parameterless constructor.
		if (versionProvider.GetVersionNumber() >= 1)
		{
			GameSessionMode = serializer.SerializeElement("GameSessionMode", GameSessionMode);
		}
	}

	public string Name { get; private set; }

	public long Date { get; private set; }

	public StaticString GameDifficulty { get; private set; }

	public StaticString GameSpeed { get; private set; }

	public string GameSessionMode { get; private set; }

	public int TurnNb { get; private set; }

	public EndGameSnapshot EndGameSnapshot { get; private set; }

	public OfflineEmpire[] Empires { get; private set; }

	public int PlayerIndex { get; private set; }

	/// <summary>
	/// Indexes Empires with PlayerIndex, so it requires Empires to be set.
	/// </summary>
	public OfflineEmpire PlayerEmpire
	{
		get
		{
			return Empires[PlayerIndex];
		}
	}

	/// <summary>
	/// Lazily yields every empire except the one at PlayerIndex, in array order.
	/// </summary>
	public IEnumerable<OfflineEmpire> OtherEmpires
	{
		get
		{
			for (var i = 0; i < Empires.Length; i++)
			{
				if (i != PlayerIndex)
				{
					yield return Empires[i];
				}
			}
		}
	}

	public VictoryConditionDefinition AchievedVictory
	{
		get
		{
			// The lookup is retried on each access until it returns a value, so a missing database
			// or an unknown name yields null without being cached.
			if (privateAchievedVictory == null)
			{
				IDatabase<VictoryConditionDefinition> database = Databases.GetDatabase<VictoryConditionDefinition>();
				if (database != null)
				{
					privateAchievedVictory = database.GetValue(achievedVictoryName);
				}
			}
			return privateAchievedVictory;
		}
	}
	public bool GameInProgress { get; private set; }

	public bool IsModded { get; private set; }

	public MetaplotState MetaplotState
	{
		get
		{
			return metaplotState;
		}
	}

	public bool MetaplotSuccess
	{
		get
		{
			return metaplotSuccess;
		}
	}

	/// <summary>
	/// Returns the index of the empire with the specified name or -1 if the empire doesn't exist.
	/// </summary>
	/// <param name="empireName">Name of the empire.</param>
	public int FindEmpireIndexFromName(StaticString empireName)
	{
		for (int i = 0; i < Empires.Length; i++)
		{
			if (Empires[i].Name == empireName)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The player is always allied with itself. Otherwise the first alliance that contains the
	/// player decides the answer. With alliances {0, 2} and {1, 3} and PlayerIndex 0, empire 2
	/// gives true and empire 1 gives false. With no alliances, as after deserialization, only the
	/// player's own index returns true.
	/// </summary>
	public bool IsAlliedToPlayer(int empireIndex)
	{
		if (empireIndex == PlayerIndex)
		{
			return true;
		}

		if (alliances != null)
		{
			for (int i = 0; i < alliances.Length; i++)
			{
				bool playerFound = false;
				bool otherFound = false;
				Pair<string, int[]> allianceData = alliances[i];
				for (int j = 0; j < allianceData.Second.Length; j++)
				{
					int index = allianceData.Second[j];
					if (index == PlayerIndex)
					{
						playerFound = true;
					}
					if (index == empireIndex)
					{
						otherFound = true;
					}
					if (playerFound && otherFound)
					{
						break;
					}
				}

				if (playerFound)
				{
					return otherFound;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// PlayerIndex stays 0 when no empire is flagged as the player; if several are flagged, the
	/// last one wins and supplies the metaplot state. The array is sized by MajorEmpiresCount, so
	/// the enumeration must yield no more major empires than that count.
	/// </summary>
	private void InitializeOfflineEmpires(Game game)
	{
		this.PlayerIndex = 0;
		this.Empires = new OfflineEmpire[game.MajorEmpiresCount];
		int index = 0;
		foreach (MajorEmpire majorEmpire in game.EnumerableMajorEmpires)
		{
			this.Empires[index] = new OfflineEmpire(majorEmpire);
			if (this.Empires[index].IsPlayer)
			{
				PlayerIndex = index;
				Quest.FindMetaplotState(majorEmpire, out metaplotState, out metaplotSuccess);
			}
			index++;
		}
	}
}
