/*
 * Carries the newly entered game state to the model's state-change listeners.
 */
using UnityEngine;
using System;

public class GameStateEventArgs : EventArgs
{
    public GameStateEventArgs(GameMasterModel.GameStates newState)
    {
        NewState = newState;
    }

    public GameMasterModel.GameStates NewState { get; set;}
}
