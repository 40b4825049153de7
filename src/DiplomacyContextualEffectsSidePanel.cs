/*
 * Lists the contextual diplomacy effects active for the inspected empire, with one label line per
 * effect. Bind stores the wrapped empire and its foreign affairs department without subscribing to
 * any department event. The list is rebuilt in Refresh, which runs again when the end-turn
 * service, hooked only while the panel is shown, reports the FinishedAndLocked or Main turn state.
 */
#region Using Directives

using UnityEngine;

using Amplitude;
using Amplitude.Interop;
using Amplitude.Graphics;
using Amplitude.Graphics.Camera;
using Amplitude.Graphics.Content;
using Amplitude.Graphics.Maps;
using Amplitude.Graphics.Overlays;
using Amplitude.Graphics.Paths;
using Amplitude.Graphics.Scene;
using Amplitude.Graphics.Settings;
using Amplitude.Graphics.Walls;
using Amplitude.Mathematics;
using Amplitude.Mathematics.Intersection;
using Amplitude.Unity;
using Amplitude.Unity.Audio;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using Amplitude.Unity.Xml;
using Amplitude.Unity.Xml.Parsers;

#endregion

public class DiplomacyContextualEffectsSidePanel : SidePanel
{
    #region Serialized

    public Transform EffectLinePrefab;
    public AgeTransform EffectsTable;

    #endregion

    private IEndTurnService privateEndTurnService = null;
    private DepartmentOfForeignAffairs privateDepartmentOfForeignAffairs = null;

    public GuiEmpire InspectedGuiEmpire
    {
        get;
        set;
    }

    private IEndTurnService EndTurnService
    {
        get
        {
            return this.privateEndTurnService;
        }
        set
        {
            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange -= this.EndTurnService_GameClientStateChange;
            }
            this.privateEndTurnService = value;
            if (this.privateEndTurnService != null)
            {
                this.privateEndTurnService.GameClientStateChange += this.EndTurnService_GameClientStateChange;
            }
        }
    }

    private DepartmentOfForeignAffairs DepartmentOfForeignAffairs
    {
        get
        {
            return this.privateDepartmentOfForeignAffairs;
        }
        // Plain assignment; unlike the alliance panel, this department is not watched for changes.
        set
        {
            this.privateDepartmentOfForeignAffairs = value;
        }
    }

    public void Bind(GuiEmpire inspectedGuiEmpire)
    {
        InspectedGuiEmpire = inspectedGuiEmpire;
        this.DepartmentOfForeignAffairs = InspectedGuiEmpire.DepartmentOfForeignAffairs;
    }

    public void Unbind()
    {
        // Clears any pending refresh before the references are nulled.
        Dirty = false;
        InspectedGuiEmpire = null;
        this.DepartmentOfForeignAffairs = null;
    }

    protected override void OnBeginShow(bool instant)
    {
        base.OnBeginShow(instant);
        // Turn-state updates are received only while the panel is visible.
        EndTurnService = Services.GetService<IEndTurnService>();
    }

    protected override void OnEndHide()
    {
        EndTurnService = null;
        base.OnEndHide();
    }

    protected override void Refresh()
    {
        base.Refresh();
        if (InspectedGuiEmpire == null)
        {
            Gui.LogWarning("Trying to refresh DiplomacyContextualEffectsSidePanel without any InspectedGuiEmpire");
            return;
        }

        // ReserveChildren sizes the table to the effect count using the prefab, and each reserved
        // line is then filled from the effect at the same index.
        this.EffectsTable.ReserveChildren(this.DepartmentOfForeignAffairs.ActiveContextualDiplomacyEffects.Count, this.EffectLinePrefab, "ContextualEffectLine");
        this.EffectsTable.RefreshChildrenIList<ActiveContextualDiplomacyEffect>(this.DepartmentOfForeignAffairs.ActiveContextualDiplomacyEffects, RefreshEffectLine);
        this.EffectsTable.ArrangeChildren();
        ContentGroup.ArrangeChildren();
        AgeTransform.Height = ContentGroup.Height;
    }

    /// <summary>
    /// Lines with no AgePrimitiveLabel component are left as they are; otherwise the label shows
    /// the effect's localized content.
    /// </summary>
    private void RefreshEffectLine(AgeTransform tableItem, ActiveContextualDiplomacyEffect effect, int index)
    {
        AgePrimitiveLabel content = tableItem.GetComponent<AgePrimitiveLabel>();
        if (content != null)
        {
            GuiEmpire guiEmpire = Gui.GuiWrapperProviderService.GetGuiEmpire(effect.Empire);
            content.Text = effect.GetLocalizedContent();
        }
    }

    private void EndTurnService_GameClientStateChange(object sender, GameClientStateChangeEventArgs e)
    {
        // Only the FinishedAndLocked and Main turn states set Dirty.
        if (e.GameClientStateType == typeof(GameClientState_Turn_FinishedAndLocked) || e.GameClientStateType == typeof(GameClientState_Turn_Main))
        {
            Dirty = true;
        }
    }
}
