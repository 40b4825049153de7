using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;

/// <summary>
/// A player's place around the end turn button, in a game that several players share: its icon
/// shows while the player has not ended the turn, and blinks when that player is the last.
/// </summary>
public class CompetitorOrbitalSlot : GuiBehaviour {
	public AgePrimitiveImage UnreadyIcon;
	public AgeModifierSet BlinkingModifierSet;
	private Player player;

	public void Bind(Player player, AgeTransform table) {
		this.player = player;
	}

	public void Unbind() {
		this.player = null;
	}

	/// <summary>The players of this machine end the turn together, through its game client.</summary>
	public void Refresh() {
		this.UnreadyIcon.Visible = this.player != null && Services.GetService<IEndTurnService>().CanEndTurn();
	}
}
