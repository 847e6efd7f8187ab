/*
 * Targeting strategy whose candidates are PlayerViews, choosing the closest one.
 */
using ValdaRix.Extensions;
using UniRx;
using Invert.StateMachine;

public class PlayerTargeting : ClosestFirstTargetingStrategy
{
    protected override TargeterView FindTargetView()
    {
        return GetClosestTarget<PlayerView>();
    }
}
