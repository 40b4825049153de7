using UnityEngine;

/// <summary>
/// Drives the card over the duel of the two sides' fighters in a battle watched: shown over the
/// duel, it is placed and scaled each frame. The cards of duels have one scale factor.
/// </summary>
public class BattleFighterDuelCardController : MonoBehaviour {
	public const float ScaleFactor = 1f;

	public BattleFighterDuelCard BattleFighterDuelCard;

	private BattleFighterDuelCardPositionning Positionning {
		get { return this.BattleFighterDuelCard.GetComponent<BattleFighterDuelCardPositionning>(); }
	}

	public void Bind(GalaxyEncounter galaxyEncounter, Vector3 duelPosition) {
		this.BattleFighterDuelCard.GuiGalaxyScreen = galaxyEncounter.GuiGalaxyScreen;
		this.Positionning.Setup(this.BattleFighterDuelCard, duelPosition);
		this.BattleFighterDuelCard.Show();
	}

	private void Update() {
		this.Positionning.UpdatePositionning();
	}
}
