/*
 * Event data naming the repository change action and the player it happened to.
 */
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using System;

public class PlayerRepositoryChangeEventArgs : EventArgs
{
    public PlayerRepositoryChangeEventArgs(PlayerRepositoryChangeAction action, Player player)
    {
        this.Action = action;
        this.Player = player;
    }

    public PlayerRepositoryChangeAction Action { get; private set; }

    public Player Player { get; private set; }
}
