/*
 * Holds the local player controllers in an array that grows by one on each Register and tracks
 * which one is active. ActivePlayerControllerChange is raised only when the active controller's
 * empire changes. Lookup by player ID and both enumerators read the same array. Unregistering
 * throws NotSupportedException, and Releasing detaches every controller's empire before dropping
 * both references.
 */
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Session;
using Amplitude.Unity.Simulation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControllerRepository : GameAncillary, IPlayerControllerRepositoryService, IPlayerControllerRepositoryControl, global::Amplitude.Unity.Framework.IService, IRepositoryService<PlayerController>, IEnumerable<PlayerController>, IEnumerable
{
    public event EventHandler<ActivePlayerControllerChangeEventArgs> ActivePlayerControllerChange;

    public PlayerControllerRepository()
    {
    }

    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        yield return base.BindServices(serviceContainer);
        serviceContainer.AddService<IPlayerControllerRepositoryService>(this);
    }

    public override void UnbindServices(IServiceContainer serviceContainer)
    {
        serviceContainer.RemoveService<IPlayerControllerRepositoryService>();
        base.UnbindServices(serviceContainer);
    }

    /// <summary>
    /// Array.Find returns the first controller with a matching PlayerID, or null when none matches;
    /// before any Register the array is null, so null is returned too.
    /// </summary>
    public PlayerController GetPlayerControllerById(StaticString id)
    {
        if (LocalPlayerControllers == null)
        {
            return null;
        }
        return Array.Find<PlayerController>(LocalPlayerControllers, (PlayerController match) => match.PlayerID == id);
    }

    /// <summary>
    /// Each call copies the array into one a slot longer, so going from two controllers to three
    /// allocates a new three-slot array. Duplicates are not checked.
    /// </summary>
    public void Register(PlayerController playerController)
    {
        if (LocalPlayerControllers == null)
        {
            LocalPlayerControllers = new PlayerController[] { playerController };
        }
        else
        {
            PlayerController[] destinationArray = LocalPlayerControllers;
            Array.Resize<PlayerController>(ref destinationArray, LocalPlayerControllers.Length + 1);
            destinationArray[destinationArray.Length - 1] = playerController;
            LocalPlayerControllers = destinationArray;
        }
    }

    public void SetActivePlayerController(PlayerController playerController)
    {
        if (playerController == null)
        {
            throw new ArgumentNullException("playerController");
        }
        // Controllers are compared by empire index, so switching to another controller of the same
        // empire changes nothing and raises no event. The first call always switches because
        // nothing is active yet.
        if ((this.ActivePlayerController == null) || (playerController.Empire.Index != this.ActivePlayerController.Empire.Index))
        {
            object[] args = new object[2];
            args[0] = (this.ActivePlayerController == null) ? "null" : this.ActivePlayerController.Empire.Name.ToString();
            args[1] = playerController.Empire.Name;
            Amplitude.Diagnostics.Log("Changing the active player controller from '{0}' to '{1}'.", args);
            this.ActivePlayerController = playerController;
            if (this.ActivePlayerControllerChange != null)
            {
                this.ActivePlayerControllerChange(this, new ActivePlayerControllerChangeEventArgs(playerController));
            }
        }
    }

    /// <summary>
    /// Reads the array directly, so enumeration needs at least one Register call beforehand; with
    /// none the array is still null.
    /// </summary>
    IEnumerator<PlayerController> IEnumerable<PlayerController>.GetEnumerator()
    {
        int index = 0;
        while (index < this.LocalPlayerControllers.Length)
        {
            yield return this.LocalPlayerControllers[index];
            index++;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.LocalPlayerControllers.GetEnumerator();
    }

    void IRepositoryService<PlayerController>.Unregister(PlayerController instance)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The base release runs first, then each controller's Empire is cleared before the array and
    /// the active reference are dropped.
    /// </summary>
    protected override void Releasing()
    {
        base.Releasing();
        if (this.LocalPlayerControllers != null)
        {
            for (int i = 0; i < this.LocalPlayerControllers.Length; i++)
            {
                this.LocalPlayerControllers[i].Empire = null;
            }
        }
        this.LocalPlayerControllers = null;
        this.ActivePlayerController = null;
    }

    public PlayerController ActivePlayerController { get; private set; }

    public PlayerController[] LocalPlayerControllers { get; private set; }
}
