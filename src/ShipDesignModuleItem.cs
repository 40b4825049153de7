/*
 * List entry for one available module: binding sets the icon, tooltip and highlight name. It
 * disables the entry when the module reports any failure. Double-click, drag start and mouse enter
 * and leave are forwarded to the client as messages.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using UnityEngine;

public class ShipDesignModuleItem : GuiBehaviour
{
	public AgePrimitiveImage Icon;

	public AgeTooltip Tooltip;

	public AgeControlDragArea DragControl;

	public GuiHighlightBaseTarget HighlightTarget;

	private GameObject client;

	public GuiEditionModule GuiEditionModule { get; private set; }

	public ModuleDefinition ModuleDefinition
	{
		get
		{
			// Reads through the bound module, so it can be used only between Bind and Unbind.
			return this.GuiEditionModule.ModuleDefinition;
		}
	}

	public void Bind(GuiEditionModule guiEditionModule, GameObject client, object context)
	{
		this.GuiEditionModule = guiEditionModule;
		this.client = client;
		this.Icon.Image = this.GuiEditionModule.GetImage(Gui.ImageSize.Small);
		Gui.ForceRealTextureSize(this.Icon, true);
		this.Icon.TintColor = Color.white;
		this.HighlightTarget.Specify(this.GuiEditionModule.ModuleDefinition.Name);
		this.Tooltip.Class = this.GuiEditionModule.TooltipClass;
		this.Tooltip.Content = this.GuiEditionModule.Title;
		this.Tooltip.Target = this.GuiEditionModule;
		this.Tooltip.Context = context;
		// Any entry in FailureInfos disables the item, which blocks interaction.
		this.AgeTransform.Enable = (this.GuiEditionModule.FailureInfos.Count == 0);
	}

	public void Unbind()
	{
		this.HighlightTarget.Unregister();
		this.Tooltip.ReleaseData();
		this.client = null;
		this.GuiEditionModule = null;
	}

	public void OnDoubleClickCb(GameObject obj = null)
	{
		// Unlike the other callbacks, this one does not check client for null.
		this.client.SendMessage("OnModuleAutoEquip", this.GuiEditionModule.ModuleDefinition);
	}

	private void OnDragStartedCb(GameObject obj = null)
	{
		if (this.client != null)
		{
			this.client.SendMessage("OnModuleItemDragStarted", this);
		}
	}

	private void OnMouseEnterCb(GameObject obj = null)
	{
		if (this.client != null)
		{
			this.client.SendMessage("OnModuleItemMouseEnter", this);
		}
	}

	private void OnMouseLeaveCb(GameObject obj = null)
	{
		if (this.client != null)
		{
			this.client.SendMessage("OnModuleItemMouseLeave", this);
		}
	}
}
