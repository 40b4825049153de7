/*
 * Places and scales one duel card each frame from the duel point and the camera. Setup stores the
 * card and the duel position and sets the base scale, and it has to run before UpdatePositionning.
 * UpdatePositionning first picks top or side placement from the camera's angle to vertical, then
 * rescales from the card's new distance to the camera. The isCardOnTop flag persists between
 * frames, so the hide-and-show on entering top placement happens only on the frame of the switch.
 * A dead zone above the threshold delays the return to the side.
 */
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleFighterDuelCardPositionning : MonoBehaviour
{
  public Vector3 PositionOffset;
  /// <summary>
  /// These bound scale divided by camera distance; UpdateScale keeps the card's apparent size
  /// inside this range.
  /// </summary>
  public float RelativeVisibilityAngleSinusMin = 0.003f;
  public float RelativeVisibilityAngleSinusMax = 0.05f;
  [HideInInspector]
  public float OverviewPlaneY;
  [HideInInspector]
  public float OverviewAnimation;
  public float OverviewSideOffset = 50f;
  /// <summary>
  /// This is the fraction added to TopCardVisibilityThreshold before leaving top placement. With 45
  /// and 0.05, the card goes to the top below 45 degrees and returns to the side only at 47.25
  /// degrees or more.
  /// </summary>
  public float TransitionDeadZone = 0.05f;
  public float SideCardMaxAngle = 35f;
  protected BattleFighterDuelCard fighterDuelCard;
  protected Vector3 duelPosition;
  [HideInInspector]
  public float OverviewSideMultiplier = 1f;
  public float TopCardVisibilityThreshold = 45f;
  private float pivotRightAxisSignCurrent = 1f;
  private bool isCardOnTop;

  protected virtual Transform CameraTransform
  {
    get
    {
      return this.fighterDuelCard.GuiGalaxyScreen.Camera.CameraTransform;
    }
  }

  public void Setup(BattleFighterDuelCard fighterDuelCard, Vector3 duelPosition)
  {
    Gui.AssertNotNull(fighterDuelCard);
    this.fighterDuelCard = fighterDuelCard;
    this.duelPosition = duelPosition;
    this.transform.localScale = new Vector3(BattleFighterDuelCardController.ScaleFactor, BattleFighterDuelCardController.ScaleFactor, BattleFighterDuelCardController.ScaleFactor);
  }

  public void Release()
  {
    this.fighterDuelCard = null;
  }

  public void UpdatePositionning()
  {
    this.UpdatePositionAndRotation();
    this.UpdateScale();
  }

  private void UpdatePositionAndRotation()
  {
    // This is the angle in degrees between world up and the duel-to-camera vector, so 0 means the
    // camera is straight overhead.
    float cameraAngle = Vector3.Angle(Vector3.up, this.CameraTransform.position - this.duelPosition);
    if (!this.isCardOnTop && cameraAngle < this.TopCardVisibilityThreshold)
    {
      this.isCardOnTop = true;
      // On entering top placement, the card is hidden, moved and shown again.
      this.fighterDuelCard.Hide(true);
      this.DisplayCardOnTheTop();
      this.fighterDuelCard.Show();
    }
    else if (this.isCardOnTop && (double) cameraAngle < (double) this.TopCardVisibilityThreshold * (1.0 + (double) this.TransitionDeadZone))
    {
      this.DisplayCardOnTheTop();
    }
    else
    {
      this.DisplayCardOnTheSide();
      this.isCardOnTop = false;
    }
  }

  private void DisplayCardOnTheTop()
  {
    Vector3 toCamera = (this.CameraTransform.position - this.duelPosition).normalized;
    Vector3 topOffset = Vector3.up;
    this.transform.rotation = Quaternion.LookRotation(toCamera);
    // Pitches the camera-facing rotation about its local right axis by the angle between its up
    // and world up, minus 90 degrees.
    this.transform.rotation *= Quaternion.AngleAxis(-90f + Vector3.Angle(this.transform.rotation * Vector3.up, Vector3.up), Vector3.right);
    this.transform.position = this.duelPosition + topOffset;
  }

  private void DisplayCardOnTheSide()
  {
    Vector3 duelPosition = this.duelPosition;
    Vector3 overviewPosition = new Vector3(duelPosition.x, this.OverviewPlaneY, duelPosition.z);
    // OverviewAnimation blends from 0, at the duel position, to 1, at the same x and z on
    // OverviewPlaneY. The sideways offset grows by the same factor.
    Vector3 basePosition = Vector3.Lerp(duelPosition, overviewPosition, this.OverviewAnimation);
    Vector3 sideDirection = Vector3.left * this.OverviewSideMultiplier;
    Vector3 offset = this.PositionOffset + this.OverviewAnimation * this.OverviewSideOffset * sideDirection;
    // The offset is multiplied by ScaleFactor, the same factor Setup uses as the base scale.
    this.transform.position = basePosition + offset * BattleFighterDuelCardController.ScaleFactor;
    // The card faces the camera direction as seen from the duel point, not from the shifted card
    // position.
    Vector3 toCamera = (this.CameraTransform.position - this.duelPosition).normalized;
    this.transform.rotation = Quaternion.LookRotation(toCamera);
  }

  private void UpdateScale()
  {
    float distance = Vector3.Distance(this.transform.position, this.CameraTransform.position);
    // With ScaleFactor 1 at distance 100 the ratio is 0.01, inside the default 0.003–0.05 range,
    // so the base scale is kept. At distance 1000 it is 0.001, so the scale becomes 1000 × 0.003 =
    // 3. A distance of 0 gives infinity, which is above the maximum, so the scale becomes 0.
    float relativeSize = BattleFighterDuelCardController.ScaleFactor / distance;
    float scale;
    if (relativeSize < this.RelativeVisibilityAngleSinusMin)
      scale = distance * this.RelativeVisibilityAngleSinusMin;
    else if (relativeSize > this.RelativeVisibilityAngleSinusMax)
      scale = distance * this.RelativeVisibilityAngleSinusMax;
    else
      scale = BattleFighterDuelCardController.ScaleFactor;
    this.transform.localScale = new Vector3(scale, scale, scale);
  }
}
