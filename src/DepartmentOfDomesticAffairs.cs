using System.Collections;

/// <summary>
/// The department of an empire's politics: its senate, which holds its elections as their turns
/// begin, and the surveys of the coming election.
/// </summary>
public class DepartmentOfDomesticAffairs : Agency, IGameStateUpdatable<GameServerState_Turn_Main> {
	public DepartmentOfDomesticAffairs(Empire empire) : base(empire) {
		this.Senate = new Senate(empire);
	}

	public Senate Senate { get; private set; }

	/// <summary>The survey polls the senate on the coming election, this turn.</summary>
	public IEnumerator StartSurveyElectionProcess() {
		this.Senate.SurveyTurn = Game.GetGame().Turn;
		yield break;
	}

	public void UpdateGameState(GameServerState_Turn_Main gameState) {
		int turn = Game.GetGame().Turn;
		if (this.Senate.Government.Definition.ElectionPeriod > 0 && turn >= this.Senate.GetNextElectionInfo().Turn) {
			this.Senate.HoldElection(turn);
		}
	}
}
