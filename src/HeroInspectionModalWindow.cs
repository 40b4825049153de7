using Amplitude.Unity.Gui;

/// <summary>
/// The window that shows a hero.
/// </summary>
public class HeroInspectionModalWindow : GuiModalWindow {
	public AgePrimitiveLabel Title;

	private Hero hero;

	public void Bind(Hero hero) {
		this.hero = hero;
		this.Dirty = true;
	}

	protected override void Refresh() {
		this.Title.Text = Gui.GetLocalizedTitle(this.hero.Name);
	}
}
