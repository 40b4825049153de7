/*
 * Launches a probe from a fleet. ServerInitialize computes which ship pays the movement and
 * resource costs and generates the probe's GUID, and both values are serialized to clients.
 * ClientInitialize then charges the paying ship, creates the probe at the fleet's position heading
 * along the context vector with the empire's base lifetime, announces it, and hands it to
 * transportation to move. Deserialize must have run, or ServerInitialize must have succeeded,
 * before ClientInitialize.
 */
using System.IO;
using Amplitude;
using Amplitude.Extensions;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using UnityEngine;

public class LaunchProbeFleetAction : FleetAction
{
    public static readonly StaticString ActionDefinitionReference = "LaunchProbeFleetAction";

    private FleetActionShipComputedCosts fleetShipComputedCosts;

    public LaunchProbeFleetAction(ulong entityActionID, LaunchProbeFleetActionDefinition definition, Fleet initiator, EntityActionContext_Vector context)
        : base(entityActionID, definition, initiator, context)
    {
    }

    protected LaunchProbeFleetAction()
    {
    }

    public EntityActionContext_Vector Context_Vector
    {
        get
        {
            return this.Context as EntityActionContext_Vector;
        }
    }

    /// <summary>
    /// Generated in ServerInitialize and serialized, so every client creates the probe with the
    /// same GUID.
    /// </summary>
    public GameEntityGUID ProbeGUID { get; private set; }

    public int ExtraLifetime { get; private set; }

    /// <summary>
    /// Searches the fleet's ships, hero included, for the GUID chosen by the cost computation, and
    /// returns null if that ship is no longer in the fleet.
    /// </summary>
    public Ship ShipWhichWillPayMovementRelatedCosts
    {
        get
        {
            foreach (Ship ship in this.Fleet.ShipsIncludingHero)
            {
                if (ship.GUID == this.fleetShipComputedCosts.ShipGUID)
                {
                    return ship;
                }
            }
            return null;
        }
    }

    public LaunchProbeFleetActionDefinition LaunchProbeFleetActionDefinition
    {
        get
        {
            return this.Definition as LaunchProbeFleetActionDefinition;
        }
    }

    public override void Serialize(BinaryWriter writer)
    {
        base.Serialize(writer);

        // Deserialize reads the GUID and the costs back in the same order, so the two methods must
        // change together.
        writer.Write(this.ProbeGUID);
        FleetActionShipComputedCosts.Serialize(writer, this.fleetShipComputedCosts);
    }

    public override void Deserialize(BinaryReader reader)
    {
        base.Deserialize(reader);

        this.ProbeGUID = (GameEntityGUID)reader.ReadUInt64();
        this.fleetShipComputedCosts = FleetActionShipComputedCosts.Deserialize(reader);
    }

    public override bool ServerInitialize()
    {
        if (!base.ServerInitialize())
        {
            return false;
        }

        FleetActionShipComputedCosts fleetShipComputedCosts = null;
        // When no ship can pay the movement cost, the action fails before any GUID is generated.
        if (!this.LaunchProbeFleetActionDefinition.MovementCost.ComputeShipCost(this.Fleet, this.Definition, out fleetShipComputedCosts))
        {
            return false;
        }

        this.fleetShipComputedCosts = fleetShipComputedCosts;

        var gameEntityRepositoryService = Services.GetService<IGameEntityRepositoryService>();
        Game.AssertNotNull(gameEntityRepositoryService);

        ProbeGUID = gameEntityRepositoryService.GenerateGUID();
        if (!ProbeGUID.IsValid)
        {
            return false;
        }

        return true;
    }

    protected override void ClientInitialize()
    {
        base.ClientInitialize();

        //-----------------------------------------------------------------
        // Cost

        if (this.fleetShipComputedCosts != null)
        {
            // The assert fails if the paying ship has left the fleet since the costs were
            // computed.
            var shipWhichWillPayMovementRelatedCosts = ShipWhichWillPayMovementRelatedCosts;
            Game.AssertNotNull(shipWhichWillPayMovementRelatedCosts);

            // Spend Movement
            shipWhichWillPayMovementRelatedCosts.SetPropertyBaseValue(SimulationProperties.Ship.SpentMovement,
                shipWhichWillPayMovementRelatedCosts.SpentMovement + this.fleetShipComputedCosts.MovementPointsCost);

            // Can Afford
            var departmentOfTheTreasury = this.Fleet.Empire.GetAgency<DepartmentOfTheTreasury>();
            Game.AssertNotNull(departmentOfTheTreasury);


            // The paying ship serves as the cost context, so resources are drawn from its stock
            // location.
            ICostResolutionContext stockContext = shipWhichWillPayMovementRelatedCosts;
            Game.AssertNotNull(shipWhichWillPayMovementRelatedCosts);
            
            for (int i = 0; i < this.fleetShipComputedCosts.ComputedCosts.Length; i++)
            {
                var computedCost = this.fleetShipComputedCosts.ComputedCosts[i];
                Game.AssertNotNull(computedCost);
                // Negated so that the transfer withdraws the cost. A failed transfer is only
                // logged, and the probe is launched anyway.
                float amount = -computedCost.Value;
                if (!departmentOfTheTreasury.TryTransferResources(stockContext.StockLocationSimulationObject, computedCost.ResourceName, amount))
                {
                    Game.LogWarning("Cannot afford {0} {1} on {2}.", amount, computedCost.ResourceName, shipWhichWillPayMovementRelatedCosts);
                }
            }

            shipWhichWillPayMovementRelatedCosts.Refresh(false);
            this.Fleet.Refresh(false);
        }

        //-----------------------------------------------------------------

        var departmentOfDefense = this.Fleet.Empire.GetAgency<DepartmentOfDefense>();
        Game.AssertNotNull(departmentOfDefense);

        var probe = departmentOfDefense.CreateProbe(this.ProbeGUID, this.Fleet.GalaxyPosition);
        // Setting the previous position equal to the current one gives the probe no earlier
        // movement to interpolate from.
        probe.ForcePreviousGalaxyPosition(this.Fleet.GalaxyPosition);
        probe.Direction = this.Context_Vector.Vector;
        // The base lifetime is rounded to a whole number of turns; for example, 2.6 becomes 3.
        probe.RemainingLifetime = Mathf.RoundToInt(this.Fleet.Empire.GetPropertyValue(SimulationProperties.Empire.ProbeBaseLifetime));
        probe.SetVisionActive(true, true);
        probe.SetVisionAndFogOfWarDirty();

        var eventService = Services.GetService<IEventService>();
        // Unlike the other services here, a missing event service is tolerated: the launch just
        // goes unannounced.
        if (eventService != null)
        {
            eventService.Notify(new EventProbeLaunched(this.Fleet.Empire, this.Fleet, probe));
        }

        var departmentOfTransportation = this.Fleet.Empire.GetAgency<DepartmentOfTransportation>();
        Game.AssertNotNull(departmentOfTransportation);

        departmentOfTransportation.MoveProbe(probe);
    }
}
