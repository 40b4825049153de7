using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// What the GUI shows of a thing of the game, by its name: its title, description and image from
/// the GUI element of that name, its category, tooltip class and colour; each kind tells more.
/// </summary>
public abstract class GuiWrapper {
	protected GuiWrapper(StaticString name) {
		this.Name = name;
	}

	public StaticString Name { get; private set; }

	public abstract string TooltipClass { get; }

	public virtual string Title {
		get { return Gui.GetTitle(this.Name); }
	}

	public virtual string Description {
		get { return Gui.GetDescription(this.Name); }
	}

	public virtual string Category {
		get { return string.Empty; }
	}

	public virtual string CategoryTitle {
		get { return Gui.GetLocalizedTitle(this.Category); }
	}

	public virtual string SubCategory {
		get { return string.Empty; }
	}

	/// <summary>Whether the sub-category is the name of a GUI element, rather than its text.</summary>
	public virtual bool UseSubCategoryGuiElement {
		get { return true; }
	}

	public virtual Color Color {
		get { return Color.white; }
	}

	public virtual string GetFullTitle(AgePrimitiveLabel label, bool wordWrap = false) {
		return this.Title;
	}

	public virtual Texture2D GetImage(StaticString size) {
		return Gui.GetTexture(this.Name, size);
	}
}
