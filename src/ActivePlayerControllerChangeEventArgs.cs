/*
 * Event data carrying the player controller that has just become the active one for the game.
 */
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using System;

public class ActivePlayerControllerChangeEventArgs : EventArgs
{
    public ActivePlayerControllerChangeEventArgs(PlayerController activePlayerController)
    {
        this.ActivePlayerController = activePlayerController;
    }

    public PlayerController ActivePlayerController { get; private set; }
}
