/*
 * Trigger below a BorderPatrolView: player contact asks that parent view to start a deportation,
 * and ScoutBird contact raises OnScoutCollision when it has subscribers.
 */
using System;
using UnityEngine;

public class BorderPatrolCollision : MonoBehaviour, IDesertFader
{
    private BorderPatrolView bpv;

    public event Action OnScoutCollision;

    public void Awake()
    {
        bpv = GetComponentInParent<BorderPatrolView>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            bpv.StartDeportation();
        }

        if (other.gameObject.tag == "ScoutBird" && OnScoutCollision != null)
        {
            OnScoutCollision();
        }
    }
}
