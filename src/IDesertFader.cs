/*
 * Exposes one event, raised to signal a scout collision.
 */
using System;

public interface IDesertFader
{
    event Action OnScoutCollision;
}
