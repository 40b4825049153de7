using System;
using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// A notification of the player's, made from an event of the game: its texts and images, the
/// window that shows it, and whether that window opens by itself.
/// </summary>
public abstract class GuiNotification {
	protected GuiNotification(Empire empire) {
		this.Empire = empire;
		this.AutoPopUp = true;
	}

	public Empire Empire { get; private set; }

	public bool AutoPopUp { get; set; }

	public abstract Type WindowType { get; }

	public virtual bool HasLocation {
		get { return false; }
	}

	public virtual void ShowLocation() {
	}

	public virtual string GetTitle() {
		GuiElement guiElement = Gui.GetGuiElement(this.GetType().Name);
		return Gui.Localize(guiElement != null ? guiElement.Title : "%" + this.GetType().Name + "Title");
	}

	public virtual string GetDescription() {
		GuiElement guiElement = Gui.GetGuiElement(this.GetType().Name);
		return Gui.Localize(guiElement != null ? guiElement.Description : "%" + this.GetType().Name + "Description");
	}

	public Texture2D GetIcon(StaticString size) {
		return Gui.GetTexture(Gui.GetGuiElement(this.GetType().Name), size, null);
	}

	public Texture2D GetImage() {
		return Gui.GetTexture(Gui.GetGuiElement(this.GetType().Name), Gui.ImageSize.Mood, null);
	}
}
