/// <summary>
/// GUI wrapper for an improvement that decolonizes a star system, answering what decolonizing
/// yields. A colonization ship is reported when the owning empire has no interior department, or
/// when it can neither buy outposts, use roots nor has a super colonizer. Resource amounts are
/// computed by that department for this definition and system, and are null without one.
/// </summary>
public class GuiStarSystemDecolonizeImprovement : GuiConstructibleElement, IDecolonizationEffectsProvider
{
    public GuiStarSystemDecolonizeImprovement(StarSystemDecolonizeImprovementDefinition improvement)
        : base(improvement) {
    }

    public override string TooltipClass {
        get { return "DecolonizationConstructible"; }
    }

    #region IDecolonizationEffectsProvider implementation

    bool IDecolonizationEffectsProvider.ProvidesColonizationShip(ColonizedStarSystem colonizedStarSystem) {
        var colonizedEmpire = colonizedStarSystem.Empire;
        var departmentOfTheInterior = colonizedEmpire.GetAgency<DepartmentOfTheInterior>();
        if (departmentOfTheInterior != null) {
            return !(departmentOfTheInterior.CanBuyOutposts || departmentOfTheInterior.CanUseRoots() || departmentOfTheInterior.HasSuperColonizer);
        }
        return true;
    }

	Amplitude.Collections.Pair<Amplitude.StaticString, float>[] IDecolonizationEffectsProvider.GetResources(ColonizedStarSystem colonizedStarSystem) {
        var colonizedEmpire = colonizedStarSystem.Empire;
        var departmentOfTheInterior = colonizedEmpire.GetAgency<DepartmentOfTheInterior>();
        if (departmentOfTheInterior != null) {
            return departmentOfTheInterior.ComputeResourceAmounts((StarSystemDecolonizeImprovementDefinition)this.Constructible, colonizedStarSystem);
        }
        return null;
    }

    #endregion
}
