using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The galaxy's screen: the GUI over the galaxy view, whose camera the battle cards face, with the
/// prefab of the battle cards.
/// </summary>
public class GuiGalaxyScreen : GuiWindow {
	public Transform BattleCardPrefab;

	public GalaxyViewCamera Camera {
		get { return Object.FindObjectsOfType<GalaxyViewCamera>()[0]; }
	}
}
