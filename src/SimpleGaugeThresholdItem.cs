/*
 * Places one threshold marker on a gauge; its icon and tooltip come from a GUI element named by
 * the prefix plus "SimpleGaugeThreshold", for example "X" gives "XSimpleGaugeThreshold".
 */
using System;
using Amplitude.Unity.Gui;

public class SimpleGaugeThresholdItem : GuiBehaviour
{
	public AgePrimitiveImage SeparatorIcon;

	public void Bind(float value, string prefix = "", Boolean usePercent = true)
	{
		GuiElement guiElement = Gui.GetGuiElement(prefix + "SimpleGaugeThreshold");
		AgeTooltip ageTooltip = base.AgeTransform.GetComponentInChildren<AgeTooltip>();
		if (guiElement != null)
		{
			this.SeparatorIcon.Visible = true;
			this.SeparatorIcon.Image = Gui.GetTexture(guiElement, Gui.ImageSize.Medium, null);
			// An element with an empty description leaves whatever tooltip content was already
			// there.
			if (ageTooltip != null && !string.IsNullOrEmpty(guiElement.Description))
			{
				ageTooltip.Content = Gui.Localize(guiElement.Description);
			}
		}
		else
		{
			this.SeparatorIcon.Visible = false;
			if (ageTooltip != null)
			{
				ageTooltip.ReleaseData();
			}
		}
		// The value is a percentage from the left edge by default, or an absolute X position when
		// usePercent is false.
		if (usePercent)
		{
			base.AgeTransform.PercentLeft = value;
		}
		else
		{
			base.AgeTransform.X = value;
		}
	}
}
