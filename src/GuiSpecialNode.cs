/*
 * Exposes a special map node to the GUI: its name, category and image, the influencing empire's
 * colour and leader name, its roots and its effects. When a star system influences the node,
 * title, subcategory and colour come from that system's empire; otherwise they fall back to the
 * plain name, an empty string and white. Descriptors come from the node definition, special
 * descriptors from the node's encounter global effects, and time bubbles from the repository
 * service, looked up by node position.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Simulation;
using System.Collections.Generic;
using UnityEngine;

public class GuiSpecialNode : GuiWrapper,
    IDescriptorEffectProvider,
    IDescriptorSpecialEffectProvider,
    ITimeBubblesProvider,
    INodeRootsProvider
{
    public GuiSpecialNode(SpecialNode specialNode)
        : base(specialNode.SpecialNodeDefinition.Name) {
        Gui.AssertNotNull(specialNode);
        this.SpecialNode = specialNode;
    }

    #region Properties

    public SpecialNode SpecialNode { get; private set; }

    public ColonizedStarSystem ColonizedStarSystem {
        get; set;
    }

    /// <summary>
    /// Returns GameEntityGUID.Zero rather than throwing when no node is held.
    /// </summary>
    public virtual GameEntityGUID GUID {
        get {
            if (this.SpecialNode != null) {
                return this.SpecialNode.GUID;
            } else {
                return GameEntityGUID.Zero;
            }
        }
    }

    #endregion

    #region GuiWrapper

    public override string TooltipClass {
        get { return "SpecialNode"; }
    }

    /// <summary>
    /// When influenced, the name passes through Gui.Localize and is joined with the leader name as
    /// "name - leader"; otherwise LocalizedName is returned as stored.
    /// </summary>
    public override string Title {
        get {
            if (this.SpecialNode.SystemWhichInfluences != null) {
                return string.Format("{0} - {1}", Gui.Localize(this.SpecialNode.LocalizedName), Gui.GuiWrapperProviderService.GetGuiEmpire(this.SpecialNode.SystemWhichInfluences.Empire).GetLeaderName(this.SpecialNode.GUID, Gui.PlayerEmpire, false, true, true, "%EmpireYouTitle"));
            } else {
                return this.SpecialNode.LocalizedName;
            }
        }
    }

    public override string Category {
        get { return "CategorySpecialNode"; }
    }
    public override string CategoryTitle {
        get { return Gui.GetLocalizedTitle(this.SpecialNode.SpecialNodeDefinition.Name); }
    }

    /// <summary>
    /// Names only the influencing empire's leader, using the overload without an entity GUID,
    /// unlike Title.
    /// </summary>
    public override string SubCategory {
        get {
            if (this.SpecialNode.SystemWhichInfluences != null) {
                return Gui.GuiWrapperProviderService.GetGuiEmpire(this.SpecialNode.SystemWhichInfluences.Empire).GetLeaderName(Gui.PlayerEmpire, false, true, true, false, "%EmpireYouTitle");
            } else {
                return string.Empty;
            }
        }
    }

    public override Color Color {
        get {
            if (this.SpecialNode.SystemWhichInfluences != null) {
                return this.SpecialNode.SystemWhichInfluences.Empire.Color;
            }
            return Color.white;
        }
    }

    public StaticString DefaultClass {
        get {
            return this.SpecialNode.SpecialNodeDefinition.DefaultClass;
        }
    }

    public SpaceRoots Roots {
        get {
            return this.SpecialNode.Roots;
        }
    }

    public bool IsBeingUnrooted {
        get {
            return this.SpecialNode.IsBeingUnrooted;
        }
    }

    #endregion

    /// <summary>
    /// Ignores the label and wrap flag: the full title is the same text as Title.
    /// </summary>
    public override string GetFullTitle(AgePrimitiveLabel label, bool wordWrap = false)
    {
        return this.Title;
    }

    public override Texture2D GetImage(StaticString size) {
        return Gui.GetTexture(this.SpecialNode.SpecialNodeDefinition.Name, size);
    }

    public IEnumerable<SimulationDescriptor> GetDescriptors() {
        return this.SpecialNode.SpecialNodeDefinition.GetDescriptors();
    }

    /// <summary>
    /// Separate from GetDescriptors: these are the node's encounter global effects, not the
    /// definition's own descriptors.
    /// </summary>
    public IEnumerable<SimulationDescriptor> GetSpecialDescriptors() {
        return this.SpecialNode.GetEncounterGlobalEffectDescriptors();
    }

    /// <summary>
    /// Deferred iterator: the service is fetched and bubbles at the node's position are wrapped
    /// only as the caller enumerates, producing new wrappers on each pass.
    /// </summary>
    IEnumerable<GuiTimeBubble> ITimeBubblesProvider.GetTimeBubbles() {
        var timeBubbleRepo = Services.GetService<ITimeBubbleRepositoryService>();
        foreach (var timeBubble in timeBubbleRepo.GetTimeBubbles(this.SpecialNode.NodePosition)) {
            yield return new GuiTimeBubble(timeBubble);
        }
    }
}
