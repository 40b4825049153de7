/*
 * Places a ship's battle card either lying on top of the ship or standing beside it, chosen each
 * frame from the angle between world up and the direction from the ship to the camera. Dead zones
 * keep the card from flickering: the top placement is entered below TopCardVisibilityThreshold and
 * left only beyond that threshold enlarged by TransitionDeadZone, and the side card changes sides
 * only once the camera passes the dead zone around the ship's right axis. Each placement switch
 * hides the card, moves it and shows it again.
 */
using UnityEngine;
public class BattleShipCardPositionning : BattleEntityCardPositionning
{
	public float TransitionDeadZone = 0.05f;
	public float SideCardMaxAngle = 35.0f;
	public float TopCardVisibilityThreshold = 45.0f;

	private bool isCardOnTop;
	private float pivotRightAxisSignCurrent = 1.0f;

	protected override void UpdatePositionAndRotation()
	{

		Vector3 cardToCameraDir = this.CameraTransform.position - this.battleEntityCardHolder.Position;
		float angleFromCameraToCardToTopCard = Vector3.Angle(Vector3.up, cardToCameraDir);

		// Update visibility.
		if (!isCardOnTop && angleFromCameraToCardToTopCard < TopCardVisibilityThreshold)
		{
			this.isCardOnTop = true;
			this.battleEntityCard.Hide(true);
			DisplayCardOnTheTop();
			this.battleEntityCard.Show();
		}
		else if (isCardOnTop && angleFromCameraToCardToTopCard < TopCardVisibilityThreshold * (1 + TransitionDeadZone))
		{
			DisplayCardOnTheTop();
		}
		else
		{
			// isCardOnTop is cleared only after the side placement, so DisplayCardOnTheSide still
			// sees a top-to-side switch and handles it with a hide and show.
			DisplayCardOnTheSide();
			this.isCardOnTop = false;
		}
	}

	private void DisplayCardOnTheTop()
	{
		Vector3 cardToCameraDir = this.CameraTransform.position - this.battleEntityCardHolder.Position;
		Vector3 ownerUpAxis = this.battleEntityCardHolder.Rotation * Vector3.up;

		// Orient the card backside to face the camera.
		transform.rotation = Quaternion.LookRotation(cardToCameraDir);

		// Orient the card towards the camera.
		float angleFromCameraToCardToTopCard = Vector3.Angle(transform.rotation * Vector3.up, Vector3.up);
		// After facing the camera, the card is pitched about its local right axis by the angle
		// between its up axis and world up, minus 90 degrees.
		transform.rotation = transform.rotation * Quaternion.AngleAxis(-90 + angleFromCameraToCardToTopCard, Vector3.right);

		// Position the card between the ship's and the camera's up axis.
		transform.position = this.battleEntityCardHolder.Position + ownerUpAxis * this.battleEntityCardHolder.LocalBounds.extents.y;
	}

	private void DisplayCardOnTheSide()
	{
		// Compute view and card directions.
		Vector3 cardToCameraDir = this.CameraTransform.position - this.battleEntityCardHolder.Position;
		// Both directions are flattened onto the horizontal plane, so the side choice and the
		// rotation ignore camera height.
		cardToCameraDir.y = 0.0f;
		cardToCameraDir = Vector3.Normalize(cardToCameraDir);

		Vector3 ownerRightAxis = this.battleEntityCardHolder.Rotation * Vector3.right;
		ownerRightAxis.y = 0.0f;
		ownerRightAxis = Vector3.Normalize(ownerRightAxis);

		// Side determination (always visible).
		float cameraToCardRightAxisDot = Vector3.Dot(cardToCameraDir, ownerRightAxis);
		// Mathf.Sign returns 1 for zero, so a camera exactly in line with the ship's forward axis
		// picks the positive side.
		float pivotRightAxisSign = Mathf.Sign(cameraToCardRightAxisDot);

		// When coming from the top placement, the side is taken directly, without the dead-zone
		// check.
		if (this.isCardOnTop)
		{
			this.battleEntityCard.Hide(true);
			this.pivotRightAxisSignCurrent = pivotRightAxisSign;
			this.battleEntityCard.Show();
		}
		else if (pivotRightAxisSign * this.pivotRightAxisSignCurrent < 0.0f)
		{
			// Check if the camera has crossed a transition zone surrounding the card's right axis.
			if ((pivotRightAxisSign > 0.0f && cameraToCardRightAxisDot > TransitionDeadZone) ||
				(pivotRightAxisSign < 0.0f && cameraToCardRightAxisDot < -TransitionDeadZone))
			{
				this.battleEntityCard.Hide(true);
				this.pivotRightAxisSignCurrent = pivotRightAxisSign;
				this.battleEntityCard.Show();
			}
		}

		// With SideCardMaxAngle 35 the cosine is about 0.82: when the camera lies within 35
		// degrees of the ship's right axis on either side, the card faces the camera; otherwise
		// its rotation is held 35 degrees off the current side axis, turned by the sign of the
		// cross product's vertical part.
		if (Mathf.Abs(cameraToCardRightAxisDot) >= Mathf.Cos(this.SideCardMaxAngle * Mathf.Deg2Rad))
		{
			this.transform.rotation = Quaternion.LookRotation(cardToCameraDir);
		}
		else
		{
			Vector3 planeNormalDir = Vector3.Cross(cardToCameraDir, ownerRightAxis);
			float angle = this.pivotRightAxisSignCurrent * this.SideCardMaxAngle;
			if (planeNormalDir.y > 0.0f)
			{
				angle *= -1.0f;
			}
			Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.up);

			this.transform.rotation = Quaternion.LookRotation(ownerRightAxis * this.pivotRightAxisSignCurrent) * rotation;
		}

		// The position is the ship's centre plus PositionOffset rotated by the ship and scaled by
		// GuiBattleCardScaleFactor, then pushed half the bounds width along the right axis toward
		// the current side.
		this.transform.position = this.battleEntityCardHolder.Position + this.battleEntityCardHolder.Rotation * this.PositionOffset * this.battleEntityCardHolder.GuiBattleCardScaleFactor;
		this.transform.position += ownerRightAxis * this.battleEntityCardHolder.LocalBounds.extents.x * this.pivotRightAxisSignCurrent;
	}
}
