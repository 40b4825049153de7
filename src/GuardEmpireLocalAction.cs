/*
 * Keeps an empire's guard on a game node. While the guard is active, it tags the node's star
 * system with a guard descriptor and sorts the colonized systems on the node into protected or
 * blockaded sets, each with its own descriptors. It also shares out the income it leeches from
 * trading routes through the node among the guarding fleets. Load binds the node, builds a
 * zero-valued income template, applies the effects and subscribes to node, fleet and diplomacy
 * events, and Release unsubscribes. The fleet and trading-route handlers only set three dirty
 * flags, which UpdateValuesIFN turns into recomputation on each client update and at end of turn.
 * ClientFinalize undoes the descriptors, the effects and the node's guard fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Simulation.Advanced;
using Amplitude.Serialization;

/// <summary>
/// SerializeElements reads and writes the blockade-notified system list only when the version
/// number is at least 1, so this attribute's value gates that element.
/// </summary>
[SerializationVersion(1)]
public class GuardEmpireLocalAction : EmpireLocalAction
{
    /// <summary>
    /// Apply/RemoveGuardDescriptor look this name up in the descriptor database; if no descriptor
    /// has the name, they add or remove nothing.
    /// </summary>
    public static readonly StaticString GuardedGameNodeDescriptorName = "GuardedGameNode";

    /// <summary>
    /// Kept from Load so that Release unsubscribes from the same department it subscribed to, even
    /// if DisplayedEmpire has changed since.
    /// </summary>
    private DepartmentOfForeignAffairs departmentOfForeignAffairs;

    /// <summary>
    /// Set by Load and by the node's trading-route income refresh; it makes UpdateValuesIFN rerun
    /// UpdateTradingRouteLeechSimulation.
    /// </summary>
    private bool simulationDirty;

    /// <summary>
    /// Set by ClientInitialize, by the arrival or departure of one of the empire's own fleets, and
    /// by a fleet's blockade-power change; it republishes the guard's power on the node.
    /// </summary>
    private bool blockadePowerDirty;

    /// <summary>
    /// Filled by ApplyEffects and emptied by RemoveEffects; after ApplyEffects it is empty whenever
    /// blockadedSystems is not.
    /// </summary>
    private List<ColonizedStarSystem> protectedSystems = new List<ColonizedStarSystem>();

    /// <summary>
    /// Systems currently carrying the blockade descriptors; RefreshBlockadeOrbitingMilitaryPower
    /// writes the fleets' siege power into each of them.
    /// </summary>
    private List<ColonizedStarSystem> blockadedSystems = new List<ColonizedStarSystem>();

    /// <summary>
    /// GUIDs of systems already announced with EventSystemBlockaded; it is serialized, so a
    /// reloaded guard does not announce them again, and an entry is dropped when that system's
    /// blockade is removed.
    /// </summary>
    private List<GameEntityGUID> systemsForWhichBlockadeEventWasFired = new List<GameEntityGUID>();

    /// <summary>
    /// Sum over all routes through the node of their raw income times the soft-blockade leech ratio
    /// at this node, rebuilt on each leech simulation.
    /// </summary>
    private ResourceIncome leechedIncome = new ResourceIncome();

    /// <summary>
    /// Scratch income reused for each fleet in turn; it is cleared before each fleet's share is
    /// computed.
    /// </summary>
    private ResourceIncome fleetLeechedIncome = new ResourceIncome();

    /// <summary>
    /// Load fills it with a zero amount for each trading-route income resource; it is added to
    /// every fleet's share before the TradingRouteLeech_ properties are written.
    /// </summary>
    private ResourceIncome emptyFleetLeechedIncome = new ResourceIncome();

    /// <summary>
    /// Keyed by the index of the empire that owns each route's headquarters; rebuilt by
    /// UpdateTradingRoutesBlockadeInfo and read at end of turn to fire one tick event per owner.
    /// </summary>
    private Dictionary<int, RouteBlockadeInfo> routeBlockadeInfos = new Dictionary<int, RouteBlockadeInfo>();

    /// <summary>
    /// Starts true so that the first UpdateValuesIFN pushes the fleets' siege power into the
    /// blockaded systems.
    /// </summary>
    private bool blockadeOrbitingMilitaryPowerDirty = true;

    public GuardEmpireLocalAction(ulong entityActionID, GuardEmpireLocalActionDefinition definition, Empire initiator, EntityActionContext_InitiatedAction context)
        : base(entityActionID, definition, initiator, context)
    {
    }

    protected GuardEmpireLocalAction()
    {
    }

    /// <summary>
    /// Called from ClientInitialize and undone by RemoveGuardDescriptor in ClientFinalize; it does
    /// nothing when the node is not a star system.
    /// </summary>
    private void ApplyGuardDescriptor()
    {
        Game.AssertNotNull(GameNode);
        if (this.StarSystemNode != null)
        {
            var database = Databases.GetDatabase<Amplitude.Unity.Simulation.SimulationDescriptor>(false);

            Amplitude.Unity.Simulation.SimulationDescriptor simulationDescriptor;
            if (database.TryGetValue(GuardedGameNodeDescriptorName, out simulationDescriptor))
            {
                this.StarSystemNode.SimulationObject.AddDescriptor(simulationDescriptor);
            }
        }
    }

    /// <summary>
    /// Mirrors ApplyGuardDescriptor, looking up the same named descriptor, so it removes what was
    /// added.
    /// </summary>
    private void RemoveGuardDescriptor()
    {
        Game.AssertNotNull(GameNode);
        if (this.StarSystemNode != null)
        {
            var database = Databases.GetDatabase<Amplitude.Unity.Simulation.SimulationDescriptor>(false);

            Amplitude.Unity.Simulation.SimulationDescriptor simulationDescriptor;
            if (database.TryGetValue(GuardedGameNodeDescriptorName, out simulationDescriptor))
            {
                this.StarSystemNode.SimulationObject.RemoveDescriptor(simulationDescriptor);
            }
        }
    }

    /// <summary>
    /// Removing first empties both lists; without it, ApplyEffects would append the same systems
    /// again and add their descriptors twice.
    /// </summary>
    private void RefreshEffects()
    {
        RemoveEffects();
        ApplyEffects();
    }

    /// <summary>
    /// Each system loses its descriptors before it leaves its list, so both lists end empty and no
    /// system keeps descriptors it is no longer tracked by.
    /// </summary>
    private void RemoveEffects()
    {
        while (protectedSystems.Count > 0)
        {
            RemoveProtectEffects(protectedSystems[0]);
            protectedSystems.RemoveAt(0);
        }

        while (blockadedSystems.Count > 0)
        {
            RemoveBlockadeEffects(blockadedSystems[0]);
            blockadedSystems.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sorts every non-lost colonized system on the node. The guard's own systems are protected. A
    /// lesser displayed empire blockades every foreign system. Otherwise the GuardProtect or
    /// GuardBlockade diplomatic ability decides, and a system with neither goes in no list.
    /// </summary>
    private void ApplyEffects()
    {
        var colonizedStarSystemRepositoryService = Services.GetService<IColonizedStarSystemRepositoryService>();
        Game.AssertNotNull(colonizedStarSystemRepositoryService);
        // A null result means no colonized systems on this node, so both lists stay empty.
        var colonizedStarSystems = colonizedStarSystemRepositoryService.GetValues(Context_InitiatedAction.GameNode.NodePosition);
        if (colonizedStarSystems == null)
        {
            return;
        }

        foreach (var colonizedStarSystem in colonizedStarSystems)
        {
            if (colonizedStarSystem.State == StarSystemState.Lost)
            {
                continue;
            }

            if (colonizedStarSystem.Empire == Empire)
            {
                this.protectedSystems.Add(colonizedStarSystem);
                continue;
            }

            // A lesser empire blockades every foreign system with no diplomacy check; like the
            // empire's own systems, these skip SetMigrationDirty.
            if (this.DisplayedEmpire is LesserEmpire)
            {
                this.blockadedSystems.Add(colonizedStarSystem);
                continue;
            }

            // Protect is tested first, so an empire that holds both abilities toward a system's
            // owner protects it.
            if (DepartmentOfForeignAffairs.HasDiplomaticAbility(this.DisplayedEmpire, colonizedStarSystem.Empire, DiplomaticAbilityDefinition.Names.GuardProtect))
            {
                this.protectedSystems.Add(colonizedStarSystem);
            }
            else if (DepartmentOfForeignAffairs.HasDiplomaticAbility(this.DisplayedEmpire, colonizedStarSystem.Empire, DiplomaticAbilityDefinition.Names.GuardBlockade))
            {
                this.blockadedSystems.Add(colonizedStarSystem);
            }

            // Reached only for foreign systems of a non-lesser displayed empire, including those
            // that ended in neither list.
            colonizedStarSystem.SetMigrationDirty();
        }

        // Blockade wins over protection: if even one system is blockaded, the protected list is
        // cleared without applying protect effects. For example, with the guard's own system and
        // one blockaded enemy system on the node, only the enemy system gets descriptors.
        if (this.blockadedSystems.Count > 0)
        {
            for (int i = 0; i < this.blockadedSystems.Count; i++)
            {
                ApplyBlockadeEffects(this.blockadedSystems[i]);
            }

            this.protectedSystems.Clear();
        }
        else
        {
            for (int i = 0; i < this.protectedSystems.Count; i++)
            {
                ApplyProtectEffects(this.protectedSystems[i]);
            }
        }
    }

    /// <summary>
    /// Adds each blockade descriptor, refreshes the system, marks siege power for recomputation and
    /// fires EventSystemBlockaded at most once per system GUID.
    /// </summary>
    private void ApplyBlockadeEffects(ColonizedStarSystem colonizedStarSystem)
    {
        if (this.GuardEmpireLocalActionDefinition.BlockadeDescriptors != null)
        {
            for (int i = 0; i < this.GuardEmpireLocalActionDefinition.BlockadeDescriptors.Length; i++)
            {
                colonizedStarSystem.AddDescriptor(this.GuardEmpireLocalActionDefinition.BlockadeDescriptors[i], false);
            }
        }

        colonizedStarSystem.Refresh(false);

        this.blockadeOrbitingMilitaryPowerDirty = true;

        // Because the list persists across saves and is only pruned by RemoveBlockadeEffects, a
        // system stays announced for as long as it stays blockaded.
        if (!this.systemsForWhichBlockadeEventWasFired.Contains(colonizedStarSystem.GUID))
        {
            this.systemsForWhichBlockadeEventWasFired.Add(colonizedStarSystem.GUID);

            var eventService = Amplitude.Unity.Framework.Services.GetService<IEventService>();
            Game.AssertNotNull(eventService);
            eventService.Notify(new EventSystemBlockaded(colonizedStarSystem.Empire, this.DisplayedEmpire, colonizedStarSystem));
        }
    }

    /// <summary>
    /// Mirrors ApplyBlockadeEffects. Dropping the GUID means the next ApplyBlockadeEffects on this
    /// system, such as during RefreshEffects, fires EventSystemBlockaded again.
    /// </summary>
    private void RemoveBlockadeEffects(ColonizedStarSystem colonizedStarSystem)
    {
        if (this.GuardEmpireLocalActionDefinition.BlockadeDescriptors != null)
        {
            for (int i = 0; i < this.GuardEmpireLocalActionDefinition.BlockadeDescriptors.Length; i++)
            {
                colonizedStarSystem.RemoveDescriptor(this.GuardEmpireLocalActionDefinition.BlockadeDescriptors[i]);
            }
        }

        colonizedStarSystem.Refresh(false);

        this.blockadeOrbitingMilitaryPowerDirty = true;

        this.systemsForWhichBlockadeEventWasFired.Remove(colonizedStarSystem.GUID);
    }

    /// <summary>
    /// Sums SiegePower over all guarding fleets and writes that same total as the base value on
    /// every blockaded system. For example, fleets of 30 and 20 give 50 on each system.
    /// UpdateValuesIFN clears the dirty flag afterwards.
    /// </summary>
    private void RefreshBlockadeOrbitingMilitaryPower()
    {
        float siegePower = 0f;
        var fleetEnumerator = this.Fleets.GetEnumerator();
        while (fleetEnumerator.MoveNext())
        {
            Fleet fleet = fleetEnumerator.Current;
            siegePower += fleet.GetPropertyValue(SimulationProperties.Fleet.SiegePower);
        }

        for (int i = 0; i < this.blockadedSystems.Count; i++)
        {
            this.blockadedSystems[i].SetPropertyBaseValue(SimulationProperties.StarSystem.BlockadeOrbitingMilitaryPower, siegePower);
            this.blockadedSystems[i].Refresh(false);
        }
    }

    /// <summary>
    /// Mirrors ApplyBlockadeEffects for the protect descriptors, with no event and no siege-power
    /// update.
    /// </summary>
    private void ApplyProtectEffects(ColonizedStarSystem colonizedStarSystem)
    {
        if (this.GuardEmpireLocalActionDefinition.ProtectDescriptors != null)
        {
            for (int i = 0; i < this.GuardEmpireLocalActionDefinition.ProtectDescriptors.Length; i++)
            {
                colonizedStarSystem.AddDescriptor(this.GuardEmpireLocalActionDefinition.ProtectDescriptors[i], false);
            }
        }

        colonizedStarSystem.Refresh(false);
    }

    /// <summary>
    /// Removes the protect descriptors one by one and refreshes once.
    /// </summary>
    private void RemoveProtectEffects(ColonizedStarSystem colonizedStarSystem)
    {
        if (this.GuardEmpireLocalActionDefinition.ProtectDescriptors != null)
        {
            for (int i = 0; i < this.GuardEmpireLocalActionDefinition.ProtectDescriptors.Length; i++)
            {
                colonizedStarSystem.RemoveDescriptor(this.GuardEmpireLocalActionDefinition.ProtectDescriptors[i]);
            }
        }

        colonizedStarSystem.Refresh(false);
    }

    /// <summary>
    /// Subscribed in Load on the displayed empire's department; only changes to GuardProtect or
    /// GuardBlockade rebuild the effects, while other abilities and a null definition are ignored.
    /// </summary>
    private void DepartmentOfForeignAffairs_OnDiplomaticAbilityChanged(object sender, DiplomaticAbilityChangeEventArgs e)
    {
        if (e.DiplomaticAbilityDefinition == null)
        {
            return;
        }

        if (e.DiplomaticAbilityDefinition.Name != DiplomaticAbilityDefinition.Names.GuardProtect && e.DiplomaticAbilityDefinition.Name != DiplomaticAbilityDefinition.Names.GuardBlockade)
        {
            return;
        }

        RefreshEffects();
    }

    public override void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeAttributes(serializer, versionProvider);
    }

    /// <summary>
    /// The list is reassigned from the serializer's return value, which on reading replaces the
    /// in-memory list.
    /// </summary>
    public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
    {
        base.SerializeElements(serializer, versionProvider);
        uint versionNumber = versionProvider.GetVersionNumber();
        if (versionNumber >= 1u)
        {
            this.systemsForWhichBlockadeEventWasFired = serializer.SerializeElement<GameEntityGUID>("SystemsForWhichBlockadeEventWasFired", this.systemsForWhichBlockadeEventWasFired);
        }
    }

    /// <summary>
    /// Rebuilds the per-owner counts from scratch. It skips routes with no blockade data or no
    /// leeched-income entry for this empire. A route counts as a structure blockade when its
    /// headquarters or subsidiary node is this node, and otherwise as a route blockade when the
    /// leech ratio here is positive. A route passing here with a zero ratio still creates an entry
    /// with both counts zero, which still gets a tick event.
    /// </summary>
    public void UpdateTradingRoutesBlockadeInfo()
    {
        this.routeBlockadeInfos.Clear();
        IEnumerable<TradingRoute> tradingRoutes = this.DepartmentOfCommerce.GetAllTradingRoutesPassingThroughNode(this.GameNode.NodePosition, false);
        foreach (var tradingRoute in tradingRoutes)
        {
            if (tradingRoute.LeechedIncomeByEmpireIndex == null || !tradingRoute.LeechedIncomeByEmpireIndex.ContainsKey(this.Empire.Index) || tradingRoute.Blockade == null)
            {
                continue;
            }

            // Routes are grouped by the owner of their headquarters structure, not by the route's
            // own empire.
            Empire empire = tradingRoute.TradingCompanyHeadquartersStructure.GetOwnerEmpire();
            if (!this.routeBlockadeInfos.ContainsKey(empire.Index))
            {
                this.routeBlockadeInfos[empire.Index] = new RouteBlockadeInfo(empire);
            }

            if (tradingRoute.TradingCompanyHeadquarterGameNode == this.GameNode || tradingRoute.TradingCompanySubsidiaryGameNode == this.GameNode)
            {
                this.routeBlockadeInfos[empire.Index].StructuresBlockadeCount++;
            }
            else
            {
                float leechRatio = 0f;
                // Only the first position of this node in the path is used.
                for (int j = 0; j < tradingRoute.Path.Length; j++)
                {
                    if (tradingRoute.Path[j] == this.GameNode.NodePosition)
                    {
                        leechRatio = tradingRoute.Blockade[j].EffectiveSoftBlockadeLeechRatio;
                        break;
                    }
                }
                if (leechRatio > 0f)
                {
                    this.routeBlockadeInfos[empire.Index].RoutesBlockadeCount++;
                }
            }
        }
    }

    /// <summary>
    /// Runs in two passes: it first totals the income leeched from every qualifying route through
    /// the node, then gives each guarding fleet a share in proportion to its own blockade power.
    /// </summary>
    public void UpdateTradingRouteLeechSimulation()
    {
        Game.AssertNotNull(GameNode);
        IEnumerable<TradingRoute> tradingRoutes = this.DepartmentOfCommerce.GetAllTradingRoutesPassingThroughNode(this.GameNode.NodePosition, false);
        this.leechedIncome.ClearItems();
        foreach (var tradingRoute in tradingRoutes)
        {
            if (tradingRoute.LeechedIncomeByEmpireIndex == null || !tradingRoute.LeechedIncomeByEmpireIndex.ContainsKey(this.Empire.Index) || tradingRoute.Blockade == null)
            {
                continue;
            }

            // Blockade entries are indexed in parallel with Path, so index j in one matches index
            // j in the other.
            Game.Assert(tradingRoute.Blockade.NodeInfo.Length == tradingRoute.Path.Length);
            for (int j = 0; j < tradingRoute.Path.Length; j++)
            {
                if (tradingRoute.Path[j] == this.GameNode.NodePosition)
                {
                    // Every route through this node adds its leeched income.
                    this.leechedIncome.Add(tradingRoute.RawResourceIncome, tradingRoute.Blockade[j].EffectiveSoftBlockadeLeechRatio);
                    break;
                }
            }
        }

        // GetLeechPercentage returns the fleets' summed power times the multiplier; dividing by
        // the multiplier gives back the raw sum. For example, fleets of 3 and 1 with a multiplier
        // of 2 give 8, then 4, and shares of 0.75 and 0.25. When the multiplier is not positive,
        // the division is skipped.
        float totalBlockadePower = this.GetLeechPercentage();
        float powerMultiplier = this.Empire.GetPropertyValue(SimulationProperties.Empire.TradingRouteBlockadePowerMultiplier);
        if (powerMultiplier > 0f)
        {
            totalBlockadePower /= powerMultiplier;
        }

        IEnumerator<Fleet> enumerator = this.Fleets.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Fleet fleet = enumerator.Current;
            this.fleetLeechedIncome.ClearItems();

            // After the action has passed Main, GetLeechPercentage returns 0, so every fleet's
            // share becomes 0.
            float fleetBlockadePower = fleet.GetPropertyValue(SimulationProperties.Fleet.TradingRouteBlockadePower);
            // Fleets whose powers sum to zero leech nothing.
            float percentage = totalBlockadePower > 0f ? fleetBlockadePower / totalBlockadePower : 0f;
            // The fleet's share is leechedIncome taken at this fleet's percentage, and it is then
            // merged with the zero template.
            this.fleetLeechedIncome.Set(this.leechedIncome, percentage);
            this.fleetLeechedIncome.Add(this.emptyFleetLeechedIncome);

            for (int j = 0; j < this.fleetLeechedIncome.Items.Count; j++)
            {
                ResourceIncomeItem tradingRouteIncome = this.fleetLeechedIncome.Items[j];
                // One base property per resource, named by appending the resource definition name
                // to TradingRouteLeech_.
                fleet.SetPropertyBaseValue("TradingRouteLeech_" + tradingRouteIncome.ResourceDefinitionName, tradingRouteIncome.Amount);
            }

            fleet.Refresh(false);
        }

        // The empire is refreshed once, after all fleets, rather than once per fleet.
        this.Empire.Refresh(false);
    }

    /// <summary>
    /// Returns a total power rather than a ratio: the sum of the fleets' TradingRouteBlockadePower
    /// times the empire multiplier, clamped at 0, or 0 once the action is past Main.
    /// </summary>
    public float GetLeechPercentage()
    {
        if (this.State > EntityActionState.Main)
        {
            return 0f;
        }
        float blockadePower = 0f;
        var fleetEnumerator = this.Fleets.GetEnumerator();
        while (fleetEnumerator.MoveNext())
        {
            Fleet fleet = fleetEnumerator.Current;
            blockadePower += fleet.GetPropertyValue(SimulationProperties.Fleet.TradingRouteBlockadePower);
        }
        blockadePower *= this.Empire.GetPropertyValue(SimulationProperties.Empire.TradingRouteBlockadePowerMultiplier);
        return Math.Max(0f, blockadePower);
    }

    /// <summary>
    /// Publishes this guard on the node: the real and displayed empire indices can differ, and the
    /// power comes from GetLeechPercentage.
    /// </summary>
    private void UpdateEmpireFleetBlockadePower()
    {
        this.GameNode.GuardingEmpireIndex = this.Empire.Index;
        this.GameNode.GuardingDisplayedEmpireIndex = this.DisplayedEmpire.Index;
        this.GameNode.GuardingEmpireFleetBlockadePower = this.GetLeechPercentage();
    }

    /// <summary>
    /// The assert checks that no other guard overwrote the node's index. The fields are then reset
    /// to -1, -1 and 0, and commerce is notified as in UpdateValuesIFN.
    /// </summary>
    private void RemoveTradingRoutesEffects()
    {
        Game.Assert(this.GameNode.GuardingEmpireIndex == this.Empire.Index, "Why was the GuardingEmpireIndex of {0} changed?", this.GameNode.LocalizedName);
        this.GameNode.GuardingEmpireIndex = -1;
        this.GameNode.GuardingDisplayedEmpireIndex = -1;
        this.GameNode.GuardingEmpireFleetBlockadePower = 0f;
        this.DepartmentOfCommerce.NotifyNodeGuardStatusUpdated(this.GameNode, this.Empire);
    }

    /// <summary>
    /// Returns the displayed empire of the first guarding fleet whose displayed empire differs from
    /// the real one, and the real empire when no fleet differs or there are no fleets.
    /// </summary>
    public Empire DisplayedEmpire
    {
        get {
            var enumerator = this.Fleets.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Fleet fleet = enumerator.Current;
                if (fleet.DisplayedEmpire != this.Empire)
                {
                    return fleet.DisplayedEmpire;
                }
            }
            return this.Empire;
        }
    }

    /// <summary>
    /// Null when the definition is of another type, which makes every descriptor access here throw.
    /// </summary>
    protected GuardEmpireLocalActionDefinition GuardEmpireLocalActionDefinition
    {
        get
        {
            return this.Definition as GuardEmpireLocalActionDefinition;
        }
    }

    /// <summary>
    /// Resolves GameNode from the context GUID before base.Load, failing with a warning if the
    /// entity is missing. Later steps then depend on each other: the effects need Empire, the
    /// subscriptions need the fleets, and the foreign-affairs department comes from the displayed
    /// empire at load time.
    /// </summary>
    public override bool Load()
    {
        var gameEntityRepositoryService = Amplitude.Unity.Framework.Services.GetService<IGameEntityRepositoryService>();
        Game.AssertNotNull(gameEntityRepositoryService);
        GameNode gameNode;
        if (!gameEntityRepositoryService.TryGetValue(this.Context_InitiatedAction.GUID, out gameNode))
        {
            Game.LogWarning("Could not retrieve entity #{0}", this.Context_InitiatedAction.GUID);
            return false;
        }

        this.GameNode = gameNode;
        if (!base.Load())
        {
            return false;
        }

        // A fresh template on each Load, holding one zero item per trading-route income resource.
        this.emptyFleetLeechedIncome = new ResourceIncome();
        for (int i = 0; i < DepartmentOfCommerce.TradingRouteIncomeResources.Length; i++)
        {
            this.emptyFleetLeechedIncome.AddItem(new ResourceIncomeItem(DepartmentOfCommerce.TradingRouteIncomeResources[i], 0f));
        }

        Game.AssertNotNull(Empire);
        RefreshEffects();

        this.GameNode.TradingRoutesIncomeRefreshed += this.GameNode_TradingRoutesIncomeRefreshed;

        // Makes the first UpdateValuesIFN run the leech simulation even if no income refresh event
        // arrives.
        this.simulationDirty = true;

        // Only fleets present now are subscribed here; later arrivals are subscribed in
        // OnFleetArrived and departures unsubscribed in OnFleetLeft.
        var fleetEnumerator = this.Fleets.GetEnumerator();
        while (fleetEnumerator.MoveNext())
        {
            Fleet fleet = fleetEnumerator.Current;
            fleet.TradingRouteBlockadePowerChanged += this.Fleet_TradingRouteBlockadePowerChanged;
            fleet.CompositionChanged += this.Fleet_CompositionChanged;
        }

        departmentOfForeignAffairs = DisplayedEmpire.GetAgency<DepartmentOfForeignAffairs>();
        Game.AssertNotNull(departmentOfForeignAffairs);
        departmentOfForeignAffairs.OnDiplomaticAbilityChanged += this.DepartmentOfForeignAffairs_OnDiplomaticAbilityChanged;

        return true;
    }

    /// <summary>
    /// Reverses Load's subscriptions and empties the tracking collections. The descriptors
    /// themselves are removed in ClientFinalize, not here.
    /// </summary>
    public override void Release()
    {
        var fleetEnumerator = this.Fleets.GetEnumerator();
        while (fleetEnumerator.MoveNext())
        {
            Fleet fleet = fleetEnumerator.Current;
            fleet.TradingRouteBlockadePowerChanged -= this.Fleet_TradingRouteBlockadePowerChanged;
            fleet.CompositionChanged -= this.Fleet_CompositionChanged;
        }

        if (this.GameNode != null)
        {
            this.GameNode.TradingRoutesIncomeRefreshed -= this.GameNode_TradingRoutesIncomeRefreshed;
        }

        this.systemsForWhichBlockadeEventWasFired.Clear();
        this.blockadedSystems.Clear();
        this.protectedSystems.Clear();
        this.routeBlockadeInfos.Clear();

        if (this.departmentOfForeignAffairs != null)
        {
            this.departmentOfForeignAffairs.OnDiplomaticAbilityChanged -= this.DepartmentOfForeignAffairs_OnDiplomaticAbilityChanged;
            this.departmentOfForeignAffairs = null;
        }

        base.Release();
    }

    /// <summary>
    /// Recomputes the values only while in Main. Past Main, or for privateering, no events fire.
    /// Otherwise it fires one EventBlockadeTick for the node and one EventTradingRouteBlockadeTick
    /// per route owner, using the counts from the last rebuild.
    /// </summary>
    public override void ClientEndTurn()
    {
        base.ClientEndTurn();
        if (this.State == EntityActionState.Main)
        {
            UpdateValuesIFN();
        }
        if (this.State > EntityActionState.Main)
        {
            return;
        }
        if (Context_InitiatedAction.IsPrivateering)
        {
            return;
        }
        var eventService = Amplitude.Unity.Framework.Services.GetService<IEventService>();
        Game.AssertNotNull(eventService);
        eventService.Notify(new EventBlockadeTick(this.Empire, this.GameNode));
        var game = Game.GetGame();
        Game.AssertNotNull(game);
        foreach (var pair in this.routeBlockadeInfos)
        {
            RouteBlockadeInfo routeBlockadeInfo = pair.Value;
            eventService.Notify(new EventTradingRouteBlockadeTick(this.Empire, routeBlockadeInfo.Empire, routeBlockadeInfo.RoutesBlockadeCount, routeBlockadeInfo.StructuresBlockadeCount));
        }
    }

    protected override void ClientUpdate()
    {
        base.ClientUpdate();
        UpdateValuesIFN();
    }

    /// <summary>
    /// Adds the guard descriptor and forces the first UpdateValuesIFN to publish the guard's power
    /// on the node.
    /// </summary>
    protected override void ClientInitialize()
    {
        base.ClientInitialize();

        ApplyGuardDescriptor();

        this.blockadePowerDirty = true;
    }

    /// <summary>
    /// Removes the guard descriptor, system effects and node guard fields, then clears the
    /// intercepted flag on every docked fleet that is not destroyed. When the node refills
    /// movement, it also zeroes each ship's SpentMovement. Empire is read before
    /// base.ClientFinalize and that saved reference is refreshed after it.
    /// </summary>
    protected override void ClientFinalize()
    {
        RemoveGuardDescriptor();

        RemoveEffects();
        RemoveTradingRoutesEffects();

        IEnumerator<Fleet> enumerator = this.GameNode.DockedEntities.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Fleet fleet = enumerator.Current;
            if (fleet.Destroyed)
            {
                continue;
            }

            fleet.HasBeenIntercepted = false;
            if (this.GameNode.RefillMovementPoints == false)
            {
                continue;
            }

            var shipEnumerator = fleet.ShipsIncludingHero.GetEnumerator();
            while (shipEnumerator.MoveNext())
            {
                Ship ship = shipEnumerator.Current;
                ship.SetPropertyBaseValue(SimulationProperties.Ship.SpentMovement, 0f);
            }
            fleet.Refresh(false);
        }

        var empire = Empire;
        base.ClientFinalize();
        empire.Refresh(false);
    }

    /// <summary>
    /// The guard's own fleets mark both power flags dirty and are subscribed. A foreign fleet with
    /// a different displayed empire is intercepted when the guard's displayed empire holds
    /// CanIntercept toward it. Interception flags the fleet, notifies that fleet's labour
    /// department, sets every ship's SpentMovement to float.MaxValue and fires one event for each
    /// side.
    /// </summary>
    protected override void OnFleetArrived(Fleet fleet)
    {
        base.OnFleetArrived(fleet);

        if (fleet.Empire == null)
        {
            return;
        }

        if (fleet.Empire == this.Empire)
        {
            this.blockadePowerDirty = true;
            this.blockadeOrbitingMilitaryPowerDirty = true;
            fleet.TradingRouteBlockadePowerChanged += this.Fleet_TradingRouteBlockadePowerChanged;
            fleet.CompositionChanged += this.Fleet_CompositionChanged;
        }
        else if (DisplayedEmpire != fleet.DisplayedEmpire && DepartmentOfForeignAffairs.HasDiplomaticAbility(DisplayedEmpire, fleet.DisplayedEmpire, DiplomaticAbilityDefinition.Names.CanIntercept))
        {
            var departmentOfLabour = fleet.Empire.GetAgency<DepartmentOfLabour>();
            Game.AssertNotNull(departmentOfLabour);

            fleet.HasBeenIntercepted = true;
            departmentOfLabour.OnFleetIntercepted(fleet);

            var enumerator = fleet.ShipsIncludingHero.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Ship ship = enumerator.Current;
                ship.SetPropertyBaseValue(SimulationProperties.Ship.SpentMovement, float.MaxValue);
            }

            var service = Amplitude.Unity.Framework.Services.GetService<IEventService>();
            Game.AssertNotNull(service);
            service.Notify(new EventFleetHasInterceptedAnEnemy(this.Empire, fleet, this));
            service.Notify(new EventFleetGotInterceptedByAnEnemy(fleet.Empire, fleet, this));
        }
    }

    /// <summary>
    /// Only the guard's own fleets are unsubscribed; an intercepted foreign fleet keeps
    /// HasBeenIntercepted until ClientFinalize resets the docked fleets.
    /// </summary>
    protected override void OnFleetLeft(Fleet fleet)
    {
        base.OnFleetLeft(fleet);

        if (fleet.Empire == this.Empire)
        {
            this.blockadePowerDirty = true;
            this.blockadeOrbitingMilitaryPowerDirty = true;
            fleet.TradingRouteBlockadePowerChanged -= this.Fleet_TradingRouteBlockadePowerChanged;
            fleet.CompositionChanged -= this.Fleet_CompositionChanged;
        }
    }

    /// <summary>
    /// Any colonization change on the star system node rebuilds the protected and blockaded sets.
    /// </summary>
    protected override void StarSystemNode_OnColonizationChanged(object sender)
    {
        RefreshEffects();
    }

    /// <summary>
    /// Each dirty part is recomputed in turn, and the route blockade counts are rebuilt if any flag
    /// was set. All three flags are cleared at the end, so a flag raised during these steps is
    /// lost.
    /// </summary>
    private void UpdateValuesIFN()
    {
        if (this.blockadePowerDirty)
        {
            UpdateEmpireFleetBlockadePower();
            this.DepartmentOfCommerce.NotifyNodeGuardStatusUpdated(this.GameNode, this.Empire);
        }

        if (this.blockadeOrbitingMilitaryPowerDirty)
        {
            RefreshBlockadeOrbitingMilitaryPower();
        }

        if (this.simulationDirty)
        {
            UpdateTradingRouteLeechSimulation();
        }

        if (this.blockadePowerDirty || this.blockadeOrbitingMilitaryPowerDirty || this.simulationDirty)
        {
            UpdateTradingRoutesBlockadeInfo();
        }

        this.blockadeOrbitingMilitaryPowerDirty = false;
        this.simulationDirty = false;
        this.blockadePowerDirty = false;
    }

    /// <summary>
    /// Only raises the flag; the leech simulation runs in the next UpdateValuesIFN.
    /// </summary>
    private void GameNode_TradingRoutesIncomeRefreshed(object sender, EventArgs args)
    {
        this.simulationDirty = true;
    }

    /// <summary>
    /// Only raises the flag; the node's published power is updated in the next UpdateValuesIFN.
    /// </summary>
    private void Fleet_TradingRouteBlockadePowerChanged(object sender, EventArgs args)
    {
        this.blockadePowerDirty = true;
    }

    /// <summary>
    /// A composition change can alter siege power, so the orbiting military power is recomputed in
    /// the next UpdateValuesIFN.
    /// </summary>
    private void Fleet_CompositionChanged(object sender, EventArgs e)
    {
        this.blockadeOrbitingMilitaryPowerDirty = true;
    }

    /// <summary>
    /// Per-owner counters for the end-of-turn trading-route blockade tick event.
    /// </summary>
    private class RouteBlockadeInfo
    {
        public Empire Empire;

        public int StructuresBlockadeCount;

        public int RoutesBlockadeCount;

        public RouteBlockadeInfo(Empire empire)
        {
            this.Empire = empire;
        }
    }
}
