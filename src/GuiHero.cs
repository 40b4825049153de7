/// <summary>
/// What the GUI shows of a hero.
/// </summary>
public class GuiHero {
	public GuiHero(Hero hero) {
		this.Hero = hero;
	}

	public Hero Hero { get; private set; }
}
