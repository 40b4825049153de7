using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The base of a ship design's slot items: a slot, of its width, centred at its place, for its
/// client, with its tooltip; the filter enables it.
/// </summary>
public abstract class ShipDesignBaseSlotItem : GuiBehaviour {
	public AgeTooltip SlotTooltip;

	protected GameObject client;

	public GuiSlot GuiSlot { get; private set; }

	public void Bind(GuiSlot guiSlot, Vector2 position, GameObject client, object context, float width, ShipDesignEditionPanel.ModuleCategoryFilter filter) {
		this.GuiSlot = guiSlot;
		this.client = client;
		this.AgeTransform.Width = width;
		this.AgeTransform.Height = width;
		this.AgeTransform.CenterX = position.x;
		this.AgeTransform.CenterY = position.y;
		this.RefreshCurrentFilter();
	}

	public virtual void Unbind() {
		this.SlotTooltip.ReleaseData();
		this.GuiSlot = null;
		this.client = null;
	}

	protected virtual void Awake() {
	}

	/// <summary>Every slot passes the filter All.</summary>
	protected virtual void RefreshCurrentFilter() {
		this.AgeTransform.Enable = true;
	}
}
