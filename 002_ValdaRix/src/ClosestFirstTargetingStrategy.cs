using System.Linq;
using UnityEngine;

/// <summary>
/// Targets the closest living targeter of another group.
/// </summary>
public class ClosestFirstTargetingStrategy : TargetingStrategy
{
    protected override TargeterView FindTargetView()
    {
        return GetClosestTarget<TargeterView>();
    }

    /// <summary>
    /// Null when no living targeter of T belongs to another group.
    /// </summary>
    protected T GetClosestTarget<T>() where T : TargeterView
    {
        var position = View.transform.position;
        return FindObjectsOfType<T>()
            .Where(target => target.Targeter != null && target.Targeter.Group != Targeter.Group && !target.Targeter.IsTargeterDead)
            .OrderBy(target => Vector3.Distance(target.transform.position, position))
            .FirstOrDefault();
    }
}
