/*
 * Contract for recording statistics snapshots, filling an empire's statistics into a snapshot, and
 * saving, deleting and loading end-game summaries.
 */
using System.Collections.ObjectModel;

public interface IGameStatisticsManagementService {
	Snapshot Snapshot { get; }

	ReadOnlyCollection<EndGameSummary> EndGameSummaries { get; }

	Snapshot TakeSnapshot(int turn);

	void FillEmpireSnapshot(Snapshot root, MajorEmpire empire, Snapshot.WriteMode writeMode = Snapshot.WriteMode.Overwrite);

	void SaveEndGameSummary(EndGameSummary endGameSummary);

	void DeleteEndGameSummary(EndGameSummary endGameSummary);

	void LoadEndGameSummaries();
}
