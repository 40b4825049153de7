/*
 * Shows one ship in a battle list: title, image, role icon, mercenary marker, a status icon for
 * destroyed, retreated or captured ships, a resurrection marker, a life gauge and a tooltip. Bind
 * stores the ship and the opposing empire's GUI wrapper, then calls Refresh, which recomputes
 * every element from the ship's flags.
 */
using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

public class BattleShipItem : GuiBehaviour
{
	#region Public fields
	public AgePrimitiveImage Icon;
	public AgePrimitiveImage RoleIcon;
	public AgePrimitiveImage MercenaryIcon;
	public AgePrimitiveLabel Title;
	public AgePrimitiveImage LifeGauge;
	public AgeTransform StatusGroup;
	public AgePrimitiveImage StatusIcon;
	public AgeTooltip Tooltip;
	public AgePrimitiveImage ResurrectionIcon;
	#endregion

	#region Public properties
	public GuiBattleShip GuiBattleShip { get; private set; }
	public EncounterShipSetup ShipSetup { get; private set; }
	#endregion

	#region Private properties
	private GuiEmpire OtherGuiEmpire { get; set; }
	#endregion

	#region Public methods
	public void Bind(GuiBattleShip guiBattleShip, Empire otherEmpire)
	{
		// Binding again first runs Unbind, which releases the tooltip data.
		if (this.GuiBattleShip != null || this.ShipSetup != null)
		{
			this.Unbind();
		}

		this.GuiBattleShip = guiBattleShip;
		this.OtherGuiEmpire = Gui.GuiWrapperProviderService.GetGuiEmpire(otherEmpire);

		this.Refresh();
	}

	public void Unbind()
	{
		this.Tooltip.ReleaseData();
		this.GuiBattleShip = null;
	}

	protected void Refresh()
	{
		this.Title.Text = this.GuiBattleShip.GetFullTitle(this.Title);
		this.Icon.Image = this.GuiBattleShip.GetImage(Gui.ImageSize.Small);

		// The role icon and its tooltip come from the GUI element named by the role; an empty role
		// hides the icon.
		if (!StaticString.IsNullOrEmpty(this.GuiBattleShip.Role))
		{
			this.RoleIcon.Visible = true;
			var guiElement = Gui.GetGuiElement(this.GuiBattleShip.Role);
			this.RoleIcon.Image = Gui.GetTexture(guiElement, Gui.ImageSize.Small);
			this.RoleIcon.AgeTransform.AgeTooltip.Content = guiElement.Description;
		}
		else
		{
			this.RoleIcon.Visible = false;
		}

		// MercenaryIcon is the only element checked for null, so the item works without it being
		// assigned.
		if (this.MercenaryIcon != null)
		{
			this.MercenaryIcon.Visible = this.GuiBattleShip.IsMercenary;
		}

		bool isDestroyed = this.GuiBattleShip.IsDestroyed || this.GuiBattleShip.GroupDestroyed;
		// A resurrected ship whose group is deactivated counts as retreated and shows the same
		// destroyed status element.
		bool isRetreated = this.GuiBattleShip.IsResurrected && this.GuiBattleShip.GroupDeactivated;
		string tooltipContent = string.Empty;

		if (isDestroyed || isRetreated)
		{
			this.StatusGroup.Visible = true;
			var extendedGuiElement = Gui.GetExtendedGuiElement("ShipStatusDestroyed");
			this.StatusIcon.Image = Gui.GetTexture(extendedGuiElement, Gui.ImageSize.Medium);
			this.StatusIcon.TintColor = extendedGuiElement.Color;
			tooltipContent = Gui.Localize(extendedGuiElement.Description);
		}
		else if (this.GuiBattleShip.IsCaptured && this.OtherGuiEmpire != null)
		{
			this.StatusGroup.Visible = true;

			if (this.GuiBattleShip.ShipData.Ship.CanBeCapturedAfterEncounter)
			{
				this.StatusIcon.Image = this.OtherGuiEmpire.GetImageTexture(Gui.ImageSize.Medium, this.GuiBattleShip.Empire);
				this.StatusIcon.TintColor = this.OtherGuiEmpire.Color;
				tooltipContent = Gui.Localize("%BattleShipItemStatusCapturedDescription", this.OtherGuiEmpire.GetLeaderName(Gui.PlayerEmpire, true, true, true, false, "%EmpireYouSimpleTitle"));
			}
			else
			{
				var extendedGuiElement = Gui.GetExtendedGuiElement("ShipStatusRetreatedBecauseCaptured");
				this.StatusIcon.Image = Gui.GetTexture(extendedGuiElement, Gui.ImageSize.Medium);
				this.StatusIcon.TintColor = extendedGuiElement.Color;
				tooltipContent = Gui.Localize(extendedGuiElement.Description);
			}
		}
		else
		{
			this.StatusGroup.Visible = false;
		}

		this.ResurrectionIcon.AgeTransform.Visible = this.GuiBattleShip.IsResurrected && !this.GuiBattleShip.GroupDestroyed && !this.GuiBattleShip.GroupDeactivated;

		// Without status text the tooltip uses the Ship class with the ship name; with status text
		// it uses the ShipWithSimple class.
		if (string.IsNullOrEmpty(tooltipContent))
		{
			this.Tooltip.Class = "Ship";
			this.Tooltip.Content = this.GuiBattleShip.Name;
		}
		else
		{
			this.Tooltip.Class = "ShipWithSimple";
			this.Tooltip.Content = tooltipContent;
		}
		this.Tooltip.Target = this.GuiBattleShip;

		// Example: health 30 of 120 gives 0.25, so PercentTop is 75. A maximum of zero gives 0 and
		// the gauge hides, as it does for any destroyed ship.
		float healthPercentage = this.GuiBattleShip.MaximumHealth != 0.0f ? this.GuiBattleShip.Health / this.GuiBattleShip.MaximumHealth : 0.0f;
		this.LifeGauge.AgeTransform.PercentTop = 100.0f * (1.0f - healthPercentage);
		this.LifeGauge.Visible = healthPercentage > 0.0f && !isDestroyed;
	}
	#endregion
}
