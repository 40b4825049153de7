/*
 * Wraps a built star system improvement for the GUI. Category is a shared read-only key, while
 * context tags to ignore and whether the improvement can be destroyed are read from the
 * improvement and its definition.
 */
using Amplitude;
using UnityEngine;

public class GuiStarSystemImprovement : GuiImprovement
{
    #region Constructors

    public GuiStarSystemImprovement(StarSystemImprovement improvement)
        : base(improvement, improvement.StarSystemImprovementDefinition.Name) {
        this.StarSystemImprovement = improvement;
    }

    #endregion

    #region Properties

    public StarSystemImprovement StarSystemImprovement { get; private set; }

    public override Tags IgnoreContextTags {
        get {
            return this.StarSystemImprovement.StarSystemImprovementDefinition.IgnoreContextTags;
        }
    }

    public override string Category {
        get { return StarSystemImprovementDefinition.ReadOnlyCategory; }
    }

    public override string TooltipClass {
        get { return "StarSystemImprovement"; }
    }

    public override bool IsDestructible {
        get {
            return this.StarSystemImprovement.IsDestructible();
        }
    }

    #endregion
}
