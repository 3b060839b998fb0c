/*
 * Picks patrol targets inside a border rectangle, where Key is the low corner and Value the high
 * corner, using hashes from the game master's generator. It also forwards deportations to the
 * static OnDeportation event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BorderPatrolModel
{
    /// <summary>
    /// Shared by every patrol, so each target takes the next two indices of one common hash
    /// sequence.
    /// </summary>
    public static int hashNumber;

    private IGameMasterModel gmm;
    private KeyValuePair<Vector2, Vector2> borders;

    public static event Action OnDeportation;

    public BorderPatrolModel(BorderPatrolView myView, IGameMasterModel gmm, KeyValuePair<Vector2, Vector2> borders)
    {
        View = myView;
        this.gmm = gmm;
        this.borders = borders;
        Debug.Log("Borders x: " + borders.Key.x + " | " + borders.Value.x);
    }

    public BorderPatrolView View { get; private set; }

    public Vector3 CalculateNextTarget()
    {
        hashNumber++;
        UInt32 hashvalue = gmm.GeneratManager.ReturnHash(hashNumber);
        float width = borders.Value.x - borders.Key.x;
        float multiplier = width / 1000;
        // Hash mod 1000 picks one of 1000 steps across the width. Borders 100 to 300 give a
        // multiplier of 0.2, so hash 5437 becomes 437 × 0.2 + 100 = 187.4.
        float x = multiplier * (hashvalue % 1000);
        x += borders.Key.x;
        hashNumber++;
        UInt32 hashvalue2 = gmm.GeneratManager.ReturnHash(hashNumber);
        float height = borders.Value.y - borders.Key.y;
        multiplier = height / 1000;
        float y = multiplier * (hashvalue2 % 1000);
        y += borders.Key.y;
        return new Vector3(x, 0, y);
    }

    public void StartDeportation()
    {
        if (OnDeportation != null)
        {
            OnDeportation();
        }
    }
}
