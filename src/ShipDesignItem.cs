/*
 * Shows one ship design as a selectable list row with its title, icon, optional role icon and
 * tooltip, and registers it as a highlight target. Bind and Unbind are guarded by isBound, so
 * rebinding releases the previous design first. Clicks are forwarded to the client object by
 * message name.
 */
using System;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

public class ShipDesignItem : GuiBehaviour
{
	public AgeControlToggle SelectionToggle;

	public AgePrimitiveImage Icon;

	public AgePrimitiveImage RoleIcon;

	public AgePrimitiveLabel Title;

	public AgeTooltip Tooltip;

	public GuiHighlightBaseTarget HighlightTarget;

	private Empire inspectedEmpire;

	private GameObject client;

	private bool isBound;

	// Properties
	public GuiShipDesign GuiShipDesign { get; private set; }

	// Methods
	public void Bind(GuiShipDesign guiShipDesign, Empire inspectedEmpire, GameObject client = null, Boolean selected = false)
	{
		// Rebinding without an explicit Unbind is allowed; the previous highlight registration and
		// tooltip data are released first.
		if (this.isBound)
		{
			this.Unbind();
		}
		Game.Assert(!this.isBound);
		this.GuiShipDesign = guiShipDesign;
		this.inspectedEmpire = inspectedEmpire;
		this.client = client;
		this.Title.Text = this.GuiShipDesign.GetFullTitle(this.Title, false);
		this.Icon.Image = this.GuiShipDesign.GetImage(Gui.ImageSize.Small);
		this.Tooltip.Class = "ShipDesign";
		this.Tooltip.Content = this.GuiShipDesign.Name;
		this.Tooltip.Target = this.GuiShipDesign;
		this.Tooltip.Context = this.inspectedEmpire;
		if (!string.IsNullOrEmpty(this.GuiShipDesign.Role))
		{
			this.RoleIcon.Visible = true;
			GuiElement guiElement = Gui.GetGuiElement(this.GuiShipDesign.Role);
			this.RoleIcon.Image = Gui.GetTexture(guiElement, Gui.ImageSize.Small, null);
			AgeTooltip ageTooltip = this.RoleIcon.AgeTransform.AgeTooltip;
			ageTooltip.Content = guiElement.Description;
			// Without a client, the role tooltip keeps whatever anchor it already had.
			if (this.client != null)
			{
				ageTooltip.Anchor = this.client.GetComponent<AgeTransform>();
				ageTooltip.AnchorMode = AgeTooltipAnchorMode.BestFit;
			}
		}
		else
		{
			this.RoleIcon.Visible = false;
		}
		this.SelectionToggle.State = selected;
		this.HighlightTarget.Specify(this.GuiShipDesign.ShipDesign.LocalizedName);
		this.isBound = true;
	}

	public void Unbind()
	{
		if (this.isBound)
		{
			// inspectedEmpire is left as it was; only a later Bind replaces it.
			this.isBound = false;
			this.HighlightTarget.Unregister();
			this.Tooltip.ReleaseData();
			this.GuiShipDesign = null;
			this.client = null;
		}
	}

	private void OnToggleCb(GameObject obj)
	{
		// Forcing the state to true means clicking an already selected row never deselects it.
		this.SelectionToggle.State = true;
		if (this.client != null)
		{
			this.client.SendMessage("OnToggleShipDesignItem", this);
		}
	}

	private void OnDoubleClickCb(GameObject obj)
	{
		this.SelectionToggle.State = true;
		if (this.client != null)
		{
			// The edit callback is sent with a null argument, not this item.
			this.client.SendMessageNullable<GameObject>("OnEditShipDesignCb", null);
		}
	}
}
