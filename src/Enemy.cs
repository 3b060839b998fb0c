/*
 * Holds an enemy's bounce and torque values, hit particles, collision clips and a player-collision
 * event; its controller-hit handler is virtual so derived enemies can override it.
 */
using UnityEngine;
using System;

public class Enemy : MonoBehaviour
{
    public float bounceForce;
    public float torqueForce;

    [System.NonSerialized]
    public Vector3 distanceVector;

    //Event
    public event Action PlayerCollisionEvent;

    [System.NonSerialized]
    public GameObject hitParticles;

    public AudioClip[] collisionAudio;

    public virtual void OnControllerColliderHit(ControllerColliderHit coll)
    {
        if (coll.gameObject.tag == "Player")
        {
          
        }
    }

}
