using UnityEngine;

/// <summary>
/// Takes over a collision: true means it was handled and the usual hit does not land.
/// </summary>
public interface IOverrideCollisions
{
    bool HandleCollision(Transform colliderTransform);
}
