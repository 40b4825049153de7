/*
 * Presents a star system node to the GUI, optionally paired with the colonized system that
 * occupies it. Growth data is exposed only when that colony belongs to the player, and defense and
 * troop data only when a colony exists; otherwise the getters return fixed fallbacks (-1, 0, null,
 * empty). Ownerships, time bubbles and node effects are read from repository services by node
 * position or GUID each time they are enumerated. Two reused lists back FailureInfos and
 * GetDescriptors, so their results are only valid until the next call.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using System.Collections.Generic;
using UnityEngine;

public class GuiStarSystem : GuiWrapper, ISimulationObjectProvider, ISystemGrowthProvider, IPopulationCountProvider,
    IOwnershipsProvider, ITimeBubblesProvider, ISystemDefenseProvider, INodeRootsProvider, IDescriptorEffectProvider,
    IFailureInfosProvider {

    public static readonly StaticString TurnsBeforeTimeBubblesAreAllowedPropertyName = "TurnsBeforeTimeBubblesAreAllowed";

    #region Fields
    /// <summary>
    /// Reused buffers: clearing and refilling them on each call avoids allocating a new list for
    /// every query.
    /// </summary>
    private List<NodeEffect> nodeEffectsCache = new List<NodeEffect>();
    private List<FailureInfo> failureInfosCache = new List<FailureInfo>();
    #endregion
    #region Constructors
    /// <summary>
    /// The colony wrapper is created for any colonized system, but the growth wrapper only for the
    /// player's own, so other empires' growth stays hidden.
    /// </summary>
    public GuiStarSystem(StarSystemNode starSystemNode, ColonizedStarSystem colonizedStarSystem)
        : base(starSystemNode.Name) {
        this.StarSystemNode = starSystemNode;
        this.ColonizedStarSystem = colonizedStarSystem;
        if (this.ColonizedStarSystem != null) {
            this.GuiColonizedStarSystem = new GuiColonizedStarSystem(this.ColonizedStarSystem);
        }
        if (this.ColonizedStarSystem != null && this.ColonizedStarSystem.Empire == Gui.PlayerEmpire) {
            this.VisibleGuiSystemGrowth = new GuiSystemGrowth(this.ColonizedStarSystem);
        }
    }

    #endregion

    #region Properties
    public SimulationObject SimulationObject {
        get {
            return this.StarSystemNode.SimulationObject;
        }
    }

    public StarSystemNode StarSystemNode { get; private set; }

    public ColonizedStarSystem ColonizedStarSystem {
        get;
        set;
    }

    public GuiColonizedStarSystem GuiColonizedStarSystem {
        get;
        set;
    }

    public virtual GameEntityGUID GUID {
        get {
            if (this.StarSystemNode != null) {
                return this.StarSystemNode.GUID;
            } else {
                return GameEntityGUID.Zero;
            }
        }
    }

    public StaticString DefaultClass {
        get { return "ClassStarSystem"; }
    }

    public override string TooltipClass {
        get { return "StarSystem"; }
    }

    /// <summary>
    /// With a colony the title reads "name - leader" using the colony's empire; an uncolonized node
    /// returns its stored LocalizedName unchanged.
    /// </summary>
    public override string Title {
        get {
            if (this.ColonizedStarSystem != null) {
                return string.Format("{0} - {1}", Gui.Localize(this.StarSystemNode.LocalizedName), Gui.GuiWrapperProviderService.GetGuiEmpire(this.ColonizedStarSystem.Empire).GetLeaderName(this.ColonizedStarSystem.GUID, Gui.PlayerEmpire, false, true, true, "%EmpireYouTitle"));
            } else {
                return this.StarSystemNode.LocalizedName;
            }
        }
    }

    public override string Description {
        get { return Gui.GetDescription(this.StarSystemNode.Type); }
    }

    public override string Category {
        get { return "CategoryStarSystem"; }
    }

    /// <summary>
    /// Returns empty when no title exists for the node type, rather than localizing an empty key.
    /// </summary>
    public override string SubCategory {
        get {
            string type = Gui.GetTitle(this.StarSystemNode.Type);
            return string.IsNullOrEmpty(type) ? string.Empty : Gui.Localize(type);
        }
    }

    public override bool UseSubCategoryGuiElement {
        get { return false; }
    }

    public string PopulationCountContext {
        get {
            return "StarSystem";
        }
    }

    public override Color Color {
        get {
            if (this.ColonizedStarSystem != null) {
                return this.ColonizedStarSystem.Empire.Color;
            }
            return Color.white;
        }
    }

    #endregion

    #region SystemGrowthGoal

    /// <summary>
    /// -1 signals "not visible": the system is uncolonized or not owned by the player. The other
    /// growth getters below use the same fallback.
    /// </summary>
    public float RelativeSystemGrowthStock {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.RelativeSystemGrowthStock;
            }
            return -1f;
        }
    }

    public float RelativeSystemGrowthMax {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.RelativeSystemGrowthMax;
            }
            return -1f;
        }
    }

    public float NetSystemGrowth {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.NetSystemGrowth;
            }
            return -1f;
        }
    }

    #endregion
    #region PopulationCount

    /// <summary>
    /// Unlike the other getters this reads the colony directly, so it needs a colonized system.
    /// </summary>
    public int PopulationCount {
        get {
            return this.ColonizedStarSystem.PopulationCount;
        }
    }

    #endregion

    public int TurnsBeforeChange {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.TurnsBeforeChange;
            }
            return -1;
        }
    }

    public Population NextChangingPopulation {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.NextChangingPopulation;
            }
            return null;
        }
    }

    public PopulationChange NextChange {
        get {
            if (this.VisibleGuiSystemGrowth != null) {
                return this.VisibleGuiSystemGrowth.NextChange;
            }
            // PopulationChange.None plays the role of -1 here for a system whose growth is hidden.
            return PopulationChange.None;
        }
    }

    /// <summary>
    /// Several colonized systems may share one node position; each enumeration asks the service
    /// again and wraps every one afresh.
    /// </summary>
    public IEnumerable<GuiColonizedStarSystem> GuiColonizedStarSystems {
        get {
            IColonizedStarSystemRepositoryService starSystemsService = Services.GetService<IColonizedStarSystemRepositoryService>();
            Game.AssertNotNull(starSystemsService);
            IEnumerable<ColonizedStarSystem> colonizedStarSystems = starSystemsService.GetValues(this.StarSystemNode.NodePosition);
            foreach (ColonizedStarSystem colonizedStarSystem in colonizedStarSystems) {
                yield return new GuiColonizedStarSystem(colonizedStarSystem);
            }
        }
    }

    /// <summary>
    /// Yields the same wrappers as GuiColonizedStarSystems, typed as ownership providers.
    /// </summary>
    public IEnumerable<IOwnershipProvider> Ownerships {
        get {
            IColonizedStarSystemRepositoryService starSystemsService = Services.GetService<IColonizedStarSystemRepositoryService>();
            Game.AssertNotNull(starSystemsService);
            IEnumerable<ColonizedStarSystem> colonizedStarSystems = starSystemsService.GetValues(this.StarSystemNode.NodePosition);
            foreach (ColonizedStarSystem colonizedStarSystem in colonizedStarSystems) {
                IOwnershipProvider newOwnershipProvider = new GuiColonizedStarSystem(colonizedStarSystem);
                yield return newOwnershipProvider;
            }
        }
    }

    #region ISystemDefenseProvider implementation

    /// <summary>
    /// Uncolonized systems report 0 for all four defense values, not -1 as the growth getters do.
    /// </summary>
    public float DefenseStock {
        get {
            if (this.GuiColonizedStarSystem != null) {
                return this.GuiColonizedStarSystem.DefenseStock;
            } else {
                return 0f;
            }
        }
    }

    public float DefenseMax {
        get {
            if (this.GuiColonizedStarSystem != null) {
                return this.GuiColonizedStarSystem.DefenseMax;
            } else {
                return 0f;
            }
        }
    }

    public float DefenseNet {
        get {
            if (this.GuiColonizedStarSystem != null) {
                return this.GuiColonizedStarSystem.DefenseNet;
            } else {
                return 0f;
            }
        }
    }

    public float DefenseRatio {
        get {
            if (this.GuiColonizedStarSystem != null) {
                return this.GuiColonizedStarSystem.DefenseRatio;
            } else {
                return 0f;
            }
        }
    }

    #endregion

    public SpaceRoots Roots {
        get {
            return this.StarSystemNode.Roots;
        }
    }

    public bool IsBeingUnrooted {
        get {
            return this.StarSystemNode.IsBeingUnrooted;
        }
    }

    /// <summary>
    /// Returns the shared cache list, cleared on every read, so a caller keeping the reference will
    /// see it change on the next access.
    /// </summary>
    public List<FailureInfo> FailureInfos {
        get {
            this.failureInfosCache.Clear();
            // Only checked while the time bubble cursor is active and a colony exists; otherwise
            // the list stays empty.
            if (this.ColonizedStarSystem != null && Gui.GetCursor() is TimeBubbleCursor) {
                var colonizedEmpire = this.ColonizedStarSystem.Empire;
                var playerDOFA = Gui.PlayerEmpire.GetAgency<DepartmentOfForeignAffairs>();
                // Reads the player's diplomatic view of the colony's empire by its index; no entry
                // means no restriction is reported.
                var simulationObjectWrapper = playerDOFA.GetDiplomaticEmpireSimulationObject(colonizedEmpire.Index);
                if (simulationObjectWrapper != null) {
                    var turnsBeforeTimeBubblesAreAllowed = simulationObjectWrapper.GetPropertyValue(TurnsBeforeTimeBubblesAreAllowedPropertyName);
                    // A positive turn count blocks placement, and the count is passed along, for
                    // example 3 turns left; 0 or less adds nothing.
                    if (turnsBeforeTimeBubblesAreAllowed > 0) {
                        this.failureInfosCache.Add(new FailureInfo(FailureFlags.TimeBubbleCannotBePlacedBecauseContextualDiplomacy, turnsBeforeTimeBubblesAreAllowed));
                    }
                }
            }
            return this.failureInfosCache;
        }
    }

    #region SystemGrowth

    private GuiSystemGrowth VisibleGuiSystemGrowth {
        get;
        set;
    }

    #endregion
    #region inherited
    public override string GetFullTitle(AgePrimitiveLabel label, bool wordWrap = false) {
        return Title;
    }

    public override Texture2D GetImage(StaticString size) {
        return Gui.GetTexture(this.StarSystemNode.Type, size);
    }

    #endregion
    #region PopulationCount

    /// <summary>
    /// Returns -1 unless the given empire owns the colony; an exploited system reports its
    /// mothership's population instead of its own.
    /// </summary>
    public int GetVisiblePopulationCount(Empire empire) {
        if (this.ColonizedStarSystem != null && this.ColonizedStarSystem.Empire == empire) {
            if (this.ColonizedStarSystem is ExploitedStarSystem) {
                return (this.ColonizedStarSystem as ExploitedStarSystem).Mothership.PopulationCount;
            } else {
                return this.ColonizedStarSystem.PopulationCount;
            }
        }
        return -1;
    }

	#endregion
	#region Troops

    public int GetTroopCount(GroundBattleTroopType troopType) {
        if (this.GuiColonizedStarSystem != null) {
            return this.GuiColonizedStarSystem.GetTroopCount(troopType);
        }
        return 0;
    }

    public string FormatTroops() {
        if (this.GuiColonizedStarSystem != null) {
            return this.GuiColonizedStarSystem.FormatTroops();
        }
        return string.Empty;
    }
	#endregion
	#region TimeBubbles

	/// <summary>
	/// Explicit interface implementation, so it is only reachable through ITimeBubblesProvider;
	/// bubbles are fetched by node position as the caller enumerates.
	/// </summary>
	IEnumerable<GuiTimeBubble> ITimeBubblesProvider.GetTimeBubbles() {
        var timeBubbleRepo = Services.GetService<ITimeBubbleRepositoryService>();
        foreach (var timeBubble in timeBubbleRepo.GetTimeBubbles(this.StarSystemNode.NodePosition)) {
            yield return new GuiTimeBubble(timeBubble);
        }
    }
	#endregion
	#region DescriptorEffectProvider

	/// <summary>
	/// Because this is an iterator, the service lookup, clearing and filling of the cache happen
	/// only when enumeration starts, not when the method is called.
	/// </summary>
	public IEnumerable<SimulationDescriptor> GetDescriptors() {
		var nodeEffectRepositoryService = Services.GetService<INodeEffectRepositoryService>();
		this.nodeEffectsCache.Clear();
		nodeEffectRepositoryService.GetEffectsOnNode(this.StarSystemNode.GUID, this.nodeEffectsCache);
		for (int i = 0; i < this.nodeEffectsCache.Count; i++) {
			// Flattens the descriptors of every effect on the node, in the order the service
			// filled the cache.
			foreach (SimulationDescriptor descriptor in this.nodeEffectsCache[i].Definition.GetDescriptors()) {
				yield return descriptor;
			}
		}
		yield break;
	}

	#endregion
}
