/*
 * List row for a single ship: binding subscribes to the ship's Refreshed event so the row redraws
 * itself, and registers a tutorial key named after the client. The row shows title, icon, health
 * gauge, role, mercenary and mothership flags, and garrison-lock state. Drag callbacks move the
 * row and notify the client. Double-click opens the ship design modal unless it is suppressed.
 * Unbind must run before reuse so the event handler and tutorial key are removed.
 */
using System;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using UnityEngine;

public class ShipItem : GuiBehaviour
{
	public AgeControlToggle SelectionToggle;

	public AgePrimitiveImage Icon;

	public AgePrimitiveImage RoleIcon;

	public AgePrimitiveImage MercenaryIcon;

	public AgePrimitiveLabel Title;

	public AgePrimitiveImage LifeGauge;

	public AgeTransform ShipLockedInGarrisonGroup;

	public AgePrimitiveLabel ShipLockedInGarrisonRemainingTurns;

	public AgeTransform AttachedMothershipGroup;

	private static readonly StaticString ShipItemLockedInGarrisonFromColonization = "%ShipItemLockedInGarrisonFromColonization";

	private static readonly StaticString ShipItemLockedInGarrisonFromDamage = "%ShipItemLockedInGarrisonFromDamage";

	private GameObject client;

	private bool isDragging;

	private string tutorialKey;

	private IEventService privateEventService;

	private float previousAlpha = 1f;

	// Events
	public event Func<bool> OnDoubleClickAlt;

	// Properties
	public GuiShip GuiShip { get; private set; }

	// Methods
	public void Bind(GuiShip guiShip, GameObject client = null)
	{
		// Bind unbinds the previous ship first, which drops its Refreshed subscription.
		if (this.GuiShip != null)
		{
			this.Unbind();
		}
		this.GuiShip = guiShip;
		this.client = client;
		if (this.GuiShip != null && this.GuiShip.Ship != null)
		{
			this.GuiShip.Ship.Refreshed += this.Ship_Refreshed;
		}
		// The tutorial key is only added when none is held; Unbind removes it and clears it, so
		// each bind with a client re-registers "<client name>_ShipItem".
		if (client != null && string.IsNullOrEmpty(this.tutorialKey))
		{
			ITutorialManagementService service = Services.GetService<ITutorialManagementService>();
			Gui.AssertNotNull(service);
			this.tutorialKey = string.Format("{0}_ShipItem", client.name);
			service.AddKey(this.tutorialKey);
		}
		this.Refresh();
	}

	public void Unbind()
	{
		// Unsubscribes before GuiShip is cleared, since the ship reference is needed to detach the
		// handler.
		if (this.GuiShip != null && this.GuiShip.Ship != null)
		{
			this.GuiShip.Ship.Refreshed -= this.Ship_Refreshed;
		}
		base.AgeTransform.AgeTooltip.ReleaseData();
		this.client = null;
		this.GuiShip = null;
		this.isDragging = false;
		if (!string.IsNullOrEmpty(this.tutorialKey))
		{
			ITutorialManagementService service = Services.GetService<ITutorialManagementService>();
			Gui.AssertNotNull(service);
			service.RemoveKey(this.tutorialKey);
			this.tutorialKey = null;
		}
	}

	protected void Refresh()
	{
		this.Title.Text = this.GuiShip.GetFullTitle(this.Title, false);
		this.Icon.Image = this.GuiShip.GetImage(Gui.ImageSize.Small);
		float health = this.GuiShip.Health;
		float maximumHealth = this.GuiShip.MaximumHealth;
		float healthRatio;
		// A zero maximum counts as no health, so the gauge is fully empty rather than dividing by
		// zero.
		if (maximumHealth != 0f)
		{
			healthRatio = health / maximumHealth;
		}
		else
		{
			healthRatio = 0f;
		}
		// The gauge is cropped from the top by the missing share; 30 of 120 health gives ratio
		// 0.25 and PercentTop 75.
		this.LifeGauge.AgeTransform.PercentTop = 100f * (1f - healthRatio);
		AgeTooltip ageTooltip = base.AgeTransform.AgeTooltip;
		ageTooltip.Class = "Ship";
		ageTooltip.Content = this.GuiShip.Name;
		ageTooltip.Target = this.GuiShip;
		if (!StaticString.IsNullOrEmpty(this.GuiShip.Role))
		{
			this.RoleIcon.Visible = true;
			GuiElement guiElement = Gui.GetGuiElement(this.GuiShip.Role);
			this.RoleIcon.Image = Gui.GetTexture(guiElement, Gui.ImageSize.Small, null);
			AgeTooltip roleTooltip = this.RoleIcon.AgeTransform.AgeTooltip;
			roleTooltip.Content = guiElement.Description;
			if (this.client != null)
			{
				roleTooltip.Anchor = this.client.GetComponent<AgeTransform>();
				roleTooltip.AnchorMode = AgeTooltipAnchorMode.BestFit;
			}
		}
		else
		{
			this.RoleIcon.Visible = false;
		}
		// The mercenary, mothership and garrison widgets are optional and are skipped when not
		// assigned.
		if (this.MercenaryIcon != null)
		{
			this.MercenaryIcon.Visible = this.GuiShip.IsMercenary;
		}
		if (this.AttachedMothershipGroup != null)
		{
			this.AttachedMothershipGroup.Visible = AttachMothershipFleetAction.IsMothershipAttached(this.GuiShip.Ship);
		}
		if (this.ShipLockedInGarrisonGroup != null && this.ShipLockedInGarrisonRemainingTurns != null)
		{
			this.ShipLockedInGarrisonGroup.Visible = this.GuiShip.Ship.IsLockedInGarrison;
			string msg = string.Empty;
			if (this.GuiShip.IsLockedInGarrisonFromColonization)
			{
				msg = Gui.Localize(ShipItem.ShipItemLockedInGarrisonFromColonization, this.GuiShip.ShipDesign.LocalizedName);
			}
			// When both lock reasons apply, the damage message replaces the colonization one.
			if (this.GuiShip.IsLockedInGarrisonFromDamage)
			{
				msg = Gui.Localize(ShipItem.ShipItemLockedInGarrisonFromDamage, this.GuiShip.ShipDesign.LocalizedName);
			}
			DepartmentOfLabour agency = this.GuiShip.Empire.GetAgency<DepartmentOfLabour>();
			LockInGarrisonShipAction entityActionByEntityAndType = agency.GetEntityActionByEntityAndType<LockInGarrisonShipAction>(this.GuiShip.Ship);
			int remainingTurns = (entityActionByEntityAndType != null) ? entityActionByEntityAndType.RemainingTurns : 0;
			// Shows, for example, "3[turn]"; zero or no lock action leaves the text blank.
			this.ShipLockedInGarrisonRemainingTurns.Text = ((remainingTurns <= 0) ? string.Empty : string.Format("{0}{1}", remainingTurns, "[turn]"));
			this.ShipLockedInGarrisonGroup.AgeTooltip.Content = msg;
		}
	}

	private void OnSwitchCb(GameObject obj = null)
	{
		if (this.client != null)
		{
			this.client.SendMessage("OnToggleShipItem", this);
		}
	}

	private void OnDragStartedCb(GameObject obj = null)
	{
		// Ships attached to a mothership cannot be dragged.
		if (this.GuiShip == null || AttachMothershipFleetAction.IsMothershipAttached(this.GuiShip.Ship))
		{
			return;
		}
		// Only a selected row notifies the client, but isDragging is set even when nothing was
		// notified, so completion still restores alpha.
		if (this.SelectionToggle.State && this.client != null)
		{
			this.client.SendMessage("OnDragStarted", this);
		}
		this.isDragging = true;
	}

	private void OnDragCompletedCb(GameObject obj = null)
	{
		// Completion is ignored unless this row started a drag.
		if (!this.isDragging)
		{
			return;
		}
		if (AttachMothershipFleetAction.IsMothershipAttached(this.GuiShip.Ship))
		{
			return;
		}
		base.AgeTransform.Alpha = this.previousAlpha;
		if (this.client != null)
		{
			this.client.SendMessage("OnDragCompleted", this);
		}
		this.isDragging = false;
	}

	private void OnDragMovedCb(Vector2 offset)
	{
		base.AgeTransform.X += offset.x;
		base.AgeTransform.Y += offset.y;
	}

	private void OnDoubleClickCb(GameObject obj)
	{
		this.SelectionToggle.State = true;
		if (this.client != null)
		{
			bool suppressModal = false;
			if (this.OnDoubleClickAlt != null)
			{
				// A handler returning true suppresses the modal; hidden or non-editable designs
				// suppress it too.
				suppressModal = this.OnDoubleClickAlt();
			}
			if (this.GuiShip.ShipDesign.Hidden || !this.GuiShip.ShipDesign.Editable)
			{
				suppressModal = true;
			}
			bool inspectionBypass = false;
			IDatabase<ShipDesignDefinition> database = Amplitude.Unity.Framework.Databases.GetDatabase<ShipDesignDefinition>(false);
			ShipDesignDefinition shipDesignDefinition;
			// A database definition matching the design's default name may set InspectionBypass,
			// which forces the modal to open even when suppressed, but always read-only.
			if (database.TryGetValue(this.GuiShip.ShipDesign.DefaultName, out shipDesignDefinition))
			{
				inspectionBypass = shipDesignDefinition.InspectionBypass;
			}
			if (!suppressModal || inspectionBypass)
			{
				ShipDesignModalWindow window = Gui.GuiService.GetWindow<ShipDesignModalWindow>(true);
				GuiShipDesign guiShipDesign = new GuiShipDesign(this.GuiShip.ShipDesign);
				bool editable = !inspectionBypass && this.GuiShip.ShipDesign.CanBeEditedBy(Gui.PlayerEmpire);
				window.Bind(guiShipDesign, editable);
				Gui.GuiService.ShowWindow(window, false);
			}
		}
	}

	private void Ship_Refreshed(object sender)
	{
		if (this.client != null)
		{
			// The client is told first, then the row redraws from the refreshed ship.
			this.client.SendMessageNullable("Ship_Refreshed", sender);
		}
		this.Refresh();
	}
}
