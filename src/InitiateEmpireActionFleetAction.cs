/*
 * ServerInitialize resolves the empire local action definition named by this fleet action's
 * definition. It builds that action's context from the targeted game entity, this definition and
 * the fleet, and posts an OrderEntityAction through the fleet empire's server controller. It
 * returns false without posting when the base initialization fails, the context cannot be built,
 * or CanBeExecuted rejects it.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Game.Orders;

/// <summary>
/// Fleet action that only posts an order that starts the empire-level action named in its
/// definition.
/// </summary>
public class InitiateEmpireActionFleetAction : FleetAction
{
    public InitiateEmpireActionFleetAction(ulong entityActionID, InitiateEmpireActionFleetActionDefinition definition, Fleet initiator, EntityActionContext_IGameEntity context) : base(entityActionID, definition, initiator, context)
    {
    }

    protected InitiateEmpireActionFleetAction()
    {
    }

    public EntityActionContext_IGameEntity Context_IGameEntity
    {
        get { return this.Context as EntityActionContext_IGameEntity;}
    }

    protected InitiateEmpireActionFleetActionDefinition InitiateEmpireActionFleetActionDefinition
    {
        get
        {
            return this.Definition as InitiateEmpireActionFleetActionDefinition;
        }
    }

    public override bool ServerInitialize()
    {
        if (!base.ServerInitialize())
        {
            return false;
        }

        EntityActionDefinition empireLocalActionDefinition = EntityActionDefinition.GetEntityActionDefinition(this.InitiateEmpireActionFleetActionDefinition.EmpireLocalActionReference);
        Game.AssertNotNull(empireLocalActionDefinition);

        // The empire action's context builder receives, in this order, the targeted entity, this
        // fleet action's definition and the initiating fleet.
        var context = empireLocalActionDefinition.BuildEntityActionContext(this.Fleet.Empire, new object[]
        {
           this.Context_IGameEntity.IGameEntity,
            this.InitiateEmpireActionFleetActionDefinition,
            this.Fleet
        });
        if (context == null)
        {
            return false;
        }

        // A CanBeExecuted failure is logged with the definition's type before returning false,
        // unlike a null context, which fails silently.
        if (!empireLocalActionDefinition.CanBeExecuted(this.Fleet.Empire, context, null, null))
        {
            Game.LogWarning("Could not initiate {0} because CanBeExecuted failed.", empireLocalActionDefinition.GetType());
            return false;
        }

        // The empire action is not run here; it only starts when the posted order is processed.
        Order order = new OrderEntityAction(this.FleetEmpireIndex, empireLocalActionDefinition, this.Fleet.Empire, context);
        this.Fleet.Empire.PlayerControllers.Server.PostOrder(order);

        return true;
    }

    public override string ToString()
    {
        return string.Format("{0}, Path: {1}", base.ToString(), this.Context_IGameEntity.ToString());
    }
}
