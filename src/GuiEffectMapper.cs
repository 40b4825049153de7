using System.Collections.Generic;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Gui.SimulationEffect;
using UnityEngine;

/// <summary>
/// Lists effects in a GUI element: a line each, in its table.
/// </summary>
public class GuiEffectMapper : GuiBehaviour {
	public AgeTransform EffectLinesTable;

	public Transform EffectLinePrefab;

	public void LoadEffects(List<EffectDescription> effects, bool withTitle, bool withPath, bool withTurns) {
		this.EffectLinesTable.ReserveChildren(effects.Count, this.EffectLinePrefab, "EffectLine");
		this.EffectLinesTable.RefreshChildrenIList(effects, (tableItem, effect, index) => tableItem.GetComponent<AgePrimitiveLabel>().Text = effect.ToString());
	}
}
