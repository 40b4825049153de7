using UnityEngine;

/// <summary>
/// Places a battle card by its holder each frame: at its offset from the holder, turned and scaled
/// as the holder, facing the galaxy screen's camera. Its subclasses place it otherwise.
/// </summary>
public class BattleEntityCardPositionning : MonoBehaviour {
	public Vector3 PositionOffset;
	protected BattleEntityCard battleEntityCard;
	protected IGuiBattleCardHolder battleEntityCardHolder;

	protected virtual Transform CameraTransform {
		get { return this.battleEntityCard.GuiGalaxyScreen.Camera.CameraTransform; }
	}

	public void Setup(BattleEntityCard battleEntityCard, IGuiBattleCardHolder battleEntityCardHolder) {
		this.battleEntityCard = battleEntityCard;
		this.battleEntityCardHolder = battleEntityCardHolder;
	}

	public void Release() {
		this.battleEntityCard = null;
		this.battleEntityCardHolder = null;
	}

	public void UpdatePositionning() {
		this.UpdatePositionAndRotation();
	}

	protected virtual void UpdatePositionAndRotation() {
		this.transform.position = this.battleEntityCardHolder.Position + this.battleEntityCardHolder.Rotation * this.PositionOffset * this.battleEntityCardHolder.GuiBattleCardScaleFactor;
		this.transform.rotation = Quaternion.LookRotation(this.CameraTransform.position - this.transform.position);
	}
}
