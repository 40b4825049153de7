using Amplitude;
using Amplitude.Unity.Gui;
using UnityEngine;

public class SkillTreeCompletionLine : GuiBehaviour
{
	public AgePrimitiveLabel PointsLabel;

	public AgePrimitiveLabel NameLabel;

	public AgePrimitiveImage Stock;

	public AgeTransform Background;

	public void Refresh(GuiHero guiHero, HeroSkillTreeDefinition skillTree)
	{
		// A GuiHero with no Hero counts as level 0 in every tree.
		int level = (guiHero.Hero != null) ? skillTree.GetHeroLevelInTree(guiHero.Hero) : 0;
		int maximumLevel = skillTree.GetMaximumLevel();
		this.PointsLabel.Text = level + "/" + maximumLevel;
		this.NameLabel.Text = Gui.GetTitle(skillTree.Name);
		// completion is a 0 to 1 fraction, for example level 3 of 5 gives 0.6 and a fill of 60 percent;
		// a maximum of 0 divides by zero.
		float completion = level * (1f / maximumLevel);
		this.Stock.AgeTransform.PercentRight = completion * 100f;
		this.Stock.TintColor = Gui.GetColor(skillTree.Name, false);
		this.Background.PercentLeft = completion * 100f;
		// The background shows until the tree is complete.
		this.Background.Visible = (completion < 1f);
	}
}
