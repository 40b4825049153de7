using Amplitude.Unity.Framework;

/// <summary>
/// The client's state in which the turn that the player ended is wrapped up, step by step. As it
/// begins, the contextual diplomacy stops looking at the terms that the turn's changes call for,
/// releases the exchanges that are over and counts its cooldowns down.
/// </summary>
public class GameClientState_Turn_Finished : GameState<GameClientState_Turn_Finished> {
	protected override void Begin() {
		Services.GetService<IContextualDiplomacyService>().EnableContextUpdate(false);
		Services.GetService<IContextualDiplomacyService>().ClientEndTurn();
	}
}
