using Amplitude.Unity.Framework;

/// <summary>
/// The client's state in which the player plays the turn. As it begins, the contextual diplomacy
/// looks again at the terms that each empire may propose another, then, while the turn is played,
/// at those that the turn's changes call for.
/// </summary>
public class GameClientState_Turn_Main : GameState<GameClientState_Turn_Main> {
	/// <summary>
	/// Whether the turn continues that of a game joined from its save, whose beginning was played
	/// before it was saved: what that beginning did (the battles set up, the desires drawn) stands.
	/// </summary>
	public bool ContinuesSavedTurn { get; set; }

	protected override void Begin() {
		Services.GetService<IContextualDiplomacyService>().ClientBeginTurn();
		Services.GetService<IContextualDiplomacyService>().EnableContextUpdate(true);
	}
}
