/*
 * Shows one resource cost as an icon and a whole-number amount. It prefers the resource's GUI
 * wrapper for icon, colour and tooltip, and falls back to plain name lookups with a logged
 * warning.
 */
using System;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

public class ShipDesignResourceItem : GuiBehaviour
{
	public AgePrimitiveImage ResourceIcon;

	public AgePrimitiveLabel StockLabel;

	public AgeTooltip Tooltip;

	public void RefreshCost(StaticString resource, float cost, Empire empire)
	{
		// The old tooltip data is released first, so the fallback path leaves no tooltip.
		this.Tooltip.ReleaseData();
		this.StockLabel.Text = cost.ToString(0, false, false);
		GuiResource guiResource = Gui.GuiWrapperProviderService.GetGuiResource(resource);
		if (guiResource != null)
		{
			this.ResourceIcon.Image = guiResource.GetImage(Gui.ImageSize.Small);
			this.ResourceIcon.TintColor = guiResource.Color;
			// Strategic resources use the banner tooltip class; every other type uses the
			// resource's own class.
			this.Tooltip.Class = ((guiResource.ResourceType == ResourceDefinition.Type.Strategic) ? "StrategicResourceBanner" : guiResource.TooltipClass);
			this.Tooltip.Context = empire;
			this.Tooltip.Target = guiResource;
			this.Tooltip.Content = guiResource.Title;
			return;
		}
		Gui.LogWarning("Could not find GuiResource for {0}", new object[]
		{
			resource
		});
		this.ResourceIcon.Image = Gui.GetTexture(resource, Gui.ImageSize.Small, null);
		this.ResourceIcon.TintColor = Gui.GetColor(resource, false);
	}

	public void Clear()
	{
		this.Tooltip.ReleaseData();
		// Clear hides the item but keeps its label and icon.
		base.AgeTransform.Visible = false;
	}
}
