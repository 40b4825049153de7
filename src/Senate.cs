/// <summary>
/// The senate of an empire: the empire's government, the elections that it holds every period of
/// the government from the last, and the turn of the last survey of the coming election (-1 when
/// none was made).
/// </summary>
public class Senate {
	public Senate(Empire empire) {
		this.Empire = empire;
		this.SurveyTurn = -1;
	}

	public Empire Empire { get; private set; }

	public ActiveGovernment Government { get; set; }

	public int LastElectionTurn { get; private set; }

	public int SurveyTurn { get; set; }

	public ElectionInfo GetNextElectionInfo() {
		return new ElectionInfo(this.LastElectionTurn + this.Government.Definition.ElectionPeriod);
	}

	public void HoldElection(int turn) {
		this.LastElectionTurn = turn;
	}

	/// <summary>What is known of an election: its turn.</summary>
	public struct ElectionInfo {
		public ElectionInfo(int turn) {
			this.Turn = turn;
		}

		public int Turn { get; private set; }
	}
}
