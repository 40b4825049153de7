/*
 * Records game statistics as a tree of Snapshot objects and manages saved end-game summaries. A
 * Load game change starts a new root recording, unless a recording was just read from a save.
 * Launch moves the active recording into the previous slot, and Snapshot falls back to that slot.
 * FillEmpireSnapshot evaluates every definition tagged Empire through a shared InterpreterContext
 * against one empire. End-game summaries are written to and deleted from .bin files in the
 * application's cloud directory. They are loaded back as a scheduled job: LoadEndGameSummaries
 * registers it, Run reads the files, and OnJobFinished unregisters it and raises
 * FinishedLoadingEndGameSummaries.
 */
using Amplitude.Serialization;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using System;
using Amplitude.Unity.Gui;
using Amplitude.AI.Common.Threading;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Assertions;
using Amplitude.Unity.Simulation;
using UnityEngine;
using Amplitude.Unity.Audio;
using Amplitude;
using System.ComponentModel;
using System.Collections.ObjectModel;

public class GameStatisticsManager : Manager, IGameStatisticsManagementService, IJob, IService, ISerializable {
	/// <summary>
	/// Format for turn snapshot names; turn 12 gives "Turn #12".
	/// </summary>
	public static readonly string TurnSnapshotId = "Turn #{0}";
	private static readonly StaticString EmpireTag = "Empire";

	/// <summary>
	/// Set when a save is deserialized, so that the next StartRecord keeps the loaded recording
	/// instead of replacing it.
	/// </summary>
	private bool gameStatsLoaded;
	private List<EndGameSummary> endGameSummaries = new List<EndGameSummary>();
	private ReadOnlyCollection<EndGameSummary> readonlyEndGameSummaries;
	private InterpreterContext interpreterContext;
	private List<GameStatisticDefinition> empireStatDefinitions;
	/// <summary>
	/// Key under which FillEmpireSnapshot registers the current empire's simulation object while
	/// the definitions are evaluated.
	/// </summary>
	private StaticString empireInterpreterKey = new StaticString("Empire");

	public event EventHandler<CollectionChangeEventArgs> EndGameSummariesCollectionChange;
	public event EventHandler FinishedLoadingEndGameSummaries;

	#region IGameStatisticsManagementService Members

	public bool IsRecording {
		get {
			return this.ActiveGameStatisticsRecording != null;
		}
	}

	public Snapshot Snapshot {
		get {
			// Prefers the live recording; once recording stops, the last stopped recording is
			// still readable here.
			if (this.ActiveGameStatisticsRecording != null) {
				return this.ActiveGameStatisticsRecording;
			}
			return this.PreviousGameStatisticsRecording;
		}
	}

	/// <summary>Gets the EndGameSummaries.</summary>
	public ReadOnlyCollection<EndGameSummary> EndGameSummaries {
		get {
			// Built once. ReadOnlyCollection wraps the list instead of copying it, so summaries
			// added later by Run show through the same object.
			if (this.readonlyEndGameSummaries == null) {
				this.readonlyEndGameSummaries = this.endGameSummaries.AsReadOnly();
			}
			return this.readonlyEndGameSummaries;
		}
	}

	/// <summary>Takes the snapshot.</summary>
	/// <param name="name">The name.</param>
	public Snapshot TakeSnapshot(string name) {
		// Without an active recording nothing is created and null is returned, so callers must
		// check the result.
		if (!this.IsRecording) {
			Diagnostics.LogError("Game statistics manager is not recording at the moment.");
			return null;
		}
		return this.ActiveGameStatisticsRecording.TakeSnapshot(name);
	}

	/// <summary>Takes the snapshot (used where Writing to snapshot isn't generic, such as turn snapshot).</summary>
	/// <param name="turn">The turn.</param>
	public Snapshot TakeSnapshot(int turn) {
		return this.TakeSnapshot(string.Format(GameStatisticsManager.TurnSnapshotId, turn));
	}

	public void FillEmpireSnapshot(Snapshot root, MajorEmpire empire, Snapshot.WriteMode writeMode = Snapshot.WriteMode.Overwrite) {
		Game.AssertNotNull(root);
		Game.AssertNotNull(empire);

		// The context exists only after BindServices; before that the call writes nothing.
		if (this.interpreterContext != null) {
			this.BuildEmpireRelatedStatsListIfNeeded();

			this.interpreterContext.Register(this.empireInterpreterKey, empire.SimulationObject);

			for (int i = 0; i < this.empireStatDefinitions.Count; i++) {
				GameStatisticDefinition definition = this.empireStatDefinitions[i];
				float value;
				// A definition whose value cannot be computed is skipped, so root keeps any
				// earlier value under that name. With Accumulate, the new value is added to the
				// stored one.
				if (definition.TryGetValue(this.interpreterContext, out value)) {
					root.Write(definition.Name, value, writeMode);
				}
			}

			// Unregistered after the loop so that the next call can register a different empire
			// under the same key.
			this.interpreterContext.Unregister(this.empireInterpreterKey);
		}
	}

	/// <summary>
	/// Saves an EndGameSummary to our Endless Space 2 cloud.
	/// </summary>
	/// <param name="endGameSummary">The EndGameSummary to save</param>
	public void SaveEndGameSummary(EndGameSummary endGameSummary) {
		string endgamesummaryDirectory = EndlessSpace2Application.CloudEndGameSummaryDirectory;
		if (!Directory.Exists(endgamesummaryDirectory)) {
			Directory.CreateDirectory(endgamesummaryDirectory);
		}

		// The name becomes the file name. ChangeExtension replaces any existing extension, so
		// "Victory" becomes "Victory.bin" and "a.b" becomes "a.bin".
		string fileName = System.IO.Path.Combine(endgamesummaryDirectory, endGameSummary.Name);
		fileName = System.IO.Path.ChangeExtension(fileName, ".bin");
		// FileMode.Create overwrites a summary file of the same name.
		using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write)) {
			using (var serializer = new BinarySerializer(stream, Serializer.SerializationMode.Write, new BinarySerializer.Settings(false))) {
				serializer.SerializeElement<EndGameSummary>("EndGameSummary", endGameSummary, SerializationOption.Standalone);
			}
		}

		Gui.GuiWrapperProviderService.AddGuiEndGameSummary(endGameSummary);
	}

	/// <summary>
	/// Deletes an EndGameSummary to our Endless Space 2 cloud.
	/// </summary>
	/// <param name="endGameSummary">The EndGameSummary to delete</param>
	public void DeleteEndGameSummary(EndGameSummary endGameSummary) {
		string endgamesummaryDirectory = EndlessSpace2Application.CloudEndGameSummaryDirectory;

		string fileName = System.IO.Path.Combine(endgamesummaryDirectory, endGameSummary.Name);
		fileName = System.IO.Path.ChangeExtension(fileName, ".bin");
		// File.Delete raises no error when the file is already absent.
		File.Delete(fileName);

		Gui.GuiWrapperProviderService.RemoveGuiEndGameSummary(endGameSummary);
	}

	/// <summary>Serializes the attributes.</summary>
	/// <param name="serializer">The serializer.</param>
	/// <param name="versionProvider">The version provider.</param>
	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			this.gameStatsLoaded = true;
		}
	}

	/// <summary>Serializes the element.</summary>
	/// <param name="serializer">The serializer.</param>
	/// <param name="versionProvider">The version provider.</param>
	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		if (serializer.Mode == Serializer.SerializationMode.Read) {
			this.gameStatsLoaded = true;
		}
		// The same call writes the recording when saving and replaces it with the stored one when
		// reading.
		this.ActiveGameStatisticsRecording = serializer.SerializeElement("ActiveGameStatisticsRecording", this.ActiveGameStatisticsRecording);
	}

	#endregion

	#region IJob Members

	public JobScheduler.JobState CurrentJobState { get; set; }

	/// <summary>Called when [job finished].</summary>
	public void OnJobFinished() {
		IJobSchedulerService jobSchedulerService = Services.GetService<IJobSchedulerService>();
		Gui.AssertNotNull(jobSchedulerService);
		jobSchedulerService.UnregisterJob(this);
		if (this.FinishedLoadingEndGameSummaries != null) {
			this.FinishedLoadingEndGameSummaries(this, null);
		}
	}

	/// <summary>Runs this instance.</summary>
	public JobScheduler.JobState Run() {
		// A missing directory means there are no summaries; the job ends at once in the Done
		// state.
		string endgamesummaryDirectory = EndlessSpace2Application.CloudEndGameSummaryDirectory;
		if (!Directory.Exists(endgamesummaryDirectory)) {
			this.CurrentJobState = JobScheduler.JobState.Done;
			return this.CurrentJobState;
		}

		List<string> filenames = new List<string>();
		filenames.AddRange(Directory.GetFiles(endgamesummaryDirectory, "*.bin"));

		foreach (string fileName in filenames) {
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
				using (var deserializer = new BinarySerializer(stream, Serializer.SerializationMode.Read, new BinarySerializer.Settings(false))) {
					EndGameSummary endGameSummary = null;
					endGameSummary = deserializer.SerializeElement("EndGameSummary", endGameSummary);
					// Appends to the existing list without clearing it, and raises one Add event
					// for each file read.
					this.endGameSummaries.Add(endGameSummary);

					if (this.EndGameSummariesCollectionChange != null) {
						this.EndGameSummariesCollectionChange(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, endGameSummary));
					}
				}
			}
		}
		this.CurrentJobState = JobScheduler.JobState.Done;
		return this.CurrentJobState;
	}

	/// <summary>
	/// Loads the EndGameSummaries from our Endless Space 2 cloud.
	/// </summary>
	public void LoadEndGameSummaries() {
		// Marked Waiting before registration; the scheduler then calls Run, and OnJobFinished ends
		// the job.
		this.CurrentJobState = JobScheduler.JobState.Waiting;
		IJobSchedulerService jobSchedulerService = Services.GetService<IJobSchedulerService>();
		Gui.AssertNotNull(jobSchedulerService);
		jobSchedulerService.RegisterJob(this);
	}

	#endregion

	public Snapshot ActiveGameStatisticsRecording { get; private set; }

	public List<GameStatisticDefinition> EmpireStatDefinitions {
		get { return this.empireStatDefinitions; }
	}

	#region IService

	protected IGameService GameService { get; private set; }

	public override System.Collections.IEnumerator BindServices() {
		yield return base.BindServices();
		// The game service is bound only when the base binding reported no error. Without it, game
		// changes are never observed and recording never starts.
		if (base.LastError == 0) {
			base.SetLastError(global::Error.None, "Waiting for service dependencies...");
			yield return base.BindService<IGameService>((service) => GameService = service);

		}
		if (GameService != null) {
			GameService.GameChange += this.GameService_GameChange;
		}
		// Created here, so FillEmpireSnapshot does nothing until binding has run.
		this.interpreterContext = new InterpreterContext();

		Services.AddService<IGameStatisticsManagementService>(this);
	}

	protected override void Releasing() {
		if (GameService != null) {
			GameService.GameChange -= this.GameService_GameChange;
			GameService = null;
		}
		base.Releasing();
	}

	#endregion

	/// <summary>
	/// Built once on first use; definitions added to the database afterwards are not picked up.
	/// </summary>
	private void BuildEmpireRelatedStatsListIfNeeded() {
		if (this.empireStatDefinitions == null) {
			this.empireStatDefinitions = new List<GameStatisticDefinition>();
			this.BuildStatsList(EmpireTag, this.empireStatDefinitions);
		}
	}

	private void BuildStatsList(StaticString tag, List<GameStatisticDefinition> result) {
		var database = Databases.GetDatabase<GameStatisticDefinition>(false);
		if (database == null) {
			Game.LogWarning("No GameStatisticDefinition database found...");
			return;
		}
		foreach (GameStatisticDefinition definition in database.GetValues()) {
			if (definition.Tags.Contains(tag)) {
				result.Add(definition);
			}
		}
	}

	private Snapshot PreviousGameStatisticsRecording { get; set; }

	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		switch (e.Action) {
			// Load starts a recording. Launch stops it, moving it to the previous slot; a save
			// goes on recording.
			case GameChangeAction.Load:
				this.StartRecord(e.Game);
				break;
			case GameChangeAction.Launch:
				this.StopRecord(e.Game);
				break;
		}
	}

	private void StartRecord(IGame game) {
		// Consumes the flag set during deserialization, keeping the recording read from the save
		// for this one Load only.
		if (this.gameStatsLoaded) {
			//we don't want to reset active game statistics recoding
			this.gameStatsLoaded = false;
			return;
		}

		// The outgoing recording stays readable through Snapshot after a new one replaces it.
		if (this.ActiveGameStatisticsRecording != null) {
			this.PreviousGameStatisticsRecording = this.ActiveGameStatisticsRecording;
			this.ActiveGameStatisticsRecording = null;
		}

		// Names the recording from the local time: year, month and day separated by apostrophes,
		// then "@", hour and minute, then seconds followed by apostrophes.
		string name = string.Format("GameStatisticsRecording #{0}", DateTime.Now.ToString("yyyy\\'MM\\'dd @HHmm\\'ss\\'\\'"));

		this.ActiveGameStatisticsRecording = new Snapshot(name);
	}

	private void StopRecord(IGame game) {
		if (this.ActiveGameStatisticsRecording != null) {
			this.PreviousGameStatisticsRecording = this.ActiveGameStatisticsRecording;
			this.ActiveGameStatisticsRecording = null;
		}
	}
}
