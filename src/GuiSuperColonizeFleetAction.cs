/*
 * Describes the super colonize fleet action for the GUI as a duration provider. The total duration
 * is fixed at 0, and RemainingTurns only changes when RefreshFromFleet reads the fleet empire's
 * turns before the next free super colonization.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Simulation;
using UnityEngine;

public class GuiSuperColonizeFleetAction : GuiEntityAction, IDurationProvider
{
    private static readonly StaticString SuperColonizeFleetActionDurationTitle = "%SuperColonizeFleetActionDurationTitle";

    public GuiSuperColonizeFleetAction(SuperColonizeFleetActionDefinition definition)
        : base(definition, ActionCategory.CategoryFleetAction, null) {
    }

    #region IDurationProvider implementation

    public int DurationTurns {
        get {
            return 0;
        }
    }

    public int RemainingTurns {
        get; private set;
    }

    public StaticString DurationLocalizationKey {
        get {
            return SuperColonizeFleetActionDurationTitle;
        }
    }

    /// <summary>
    /// Shares the same key as DurationLocalizationKey.
    /// </summary>
    public StaticString RemainingTurnsLocalizationKey {
        get {
            return SuperColonizeFleetActionDurationTitle;
        }
    }

    public void RefreshFromFleet(Fleet fleet) {
        // Rounds down, so a property value of 2.7 shows as 2 remaining turns.
        RemainingTurns = Mathf.FloorToInt(fleet.Empire.GetPropertyValue(SimulationProperties.Empire.TurnsBeforeNextFreeSuperColonization));
    }
#endregion
}
