/*
 * Copy of a ship row that tracks the cursor: the coroutine places its top-left corner at the
 * cursor each frame and ends once the row is hidden.
 */
using System.Collections;
using Amplitude.Unity.Gui;

public class ShipItemDragged : ShipItem
{
	public IEnumerator RepositionAtEveryFrameWhileVisible()
	{
		// Visibility is checked before each move, so hiding the row stops the coroutine on the
		// next frame.
		while (base.AgeTransform.Visible)
		{
			this.Reposition();
			yield return null;
		}
		yield break;
	}

	private void Reposition()
	{
		base.AgeTransform.X = AgeManager.Instance.Cursor.x;
		base.AgeTransform.Y = AgeManager.Instance.Cursor.y;
	}
}
