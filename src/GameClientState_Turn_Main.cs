using Amplitude.Unity.Framework;

/// <summary>
/// The client's state in which the player plays the turn. As it begins, the contextual diplomacy
/// looks again at the terms that each empire may propose another.
/// </summary>
public class GameClientState_Turn_Main : GameState<GameClientState_Turn_Main> {
	protected override void Begin() {
		Services.GetService<IContextualDiplomacyService>().ClientBeginTurn();
	}
}
