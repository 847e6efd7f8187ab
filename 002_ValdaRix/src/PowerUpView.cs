/*
 * Base for power-up pickups, with each power-up kind as a subclass. State callbacks switch it
 * between two modes. When pickupable it has a trigger collider, the pickup visual and a 7-second
 * timer that starts a hide animation, and that animation deactivates it when it ends. When active
 * it has a solid collider, the active visual and an enabled timer. A targeter entering the trigger
 * collects it: it may be parented to that targeter, plays feedback for players, and activates on
 * the targeter's view model. Changes in capacity rescale the time bar.
 */
using System;
using System.Linq;
using Invert.Core.GraphDesigner.Unity;
using Invert.StateMachine;
using Invert.uFrame;
using Invert.uFrame.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;

[RequireComponent(typeof(PowerUpTimer))]
[RequireComponent(typeof(Collider))]
public abstract class PowerUpView : PowerUpViewViewBase, IOverrideCollisions
{
    public GameObject PickupableVisual;
    public GameObject ActiveVisual;
    public Transform ThisTransform;
    public SphereCollider ThisCollider;

    public Animator Animator;

    private float initialCapacity;
    protected TargeterView affectedTargeterView;
    protected Transform timeBarTransform;
    protected float initialTimeBarScaleX = -1;
    private Coroutine hideTimer;
    public float ColliderSize = 1;

    protected PowerUpView()
    {

    }

    public override void AfterBind()
    {
        base.AfterBind();
        // Captured at bind, so the bar's width is always relative to the capacity at that moment.
        initialCapacity = PowerUp.Capacity;
        PowerUp.CapacityProperty.Subscribe(UpdatePowerUpBar);
    }

    protected void UpdatePowerUpBar(float amount)
    {
        if (!timeBarTransform && PowerUpTimer.TimeBar)
            timeBarTransform = PowerUpTimer.TimeBar.transform;
        if (timeBarTransform)
        {
            // The -1 sentinel makes the bar's first observed scale the full-width reference.
            if (initialTimeBarScaleX < 0)
                initialTimeBarScaleX = timeBarTransform.localScale.x;
            var scale = timeBarTransform.localScale;
            // With initial capacity 10 and original scale 2, an amount of 5 gives a width of 1. An
            // amount of 0 is raised to 0.1 and gives 0.02, so the bar never reaches zero width.
            scale.x = Mathf.Max(amount, .1f) / initialCapacity * initialTimeBarScaleX;
            timeBarTransform.localScale = scale;
        }

    }

    public override void PowerUpStateChanged(State value)
    {
        base.PowerUpStateChanged(value);
    }


    public override void OnPickupable()
    {
        ThisCollider.isTrigger = true;
        PowerUpTimer.IsEnabled = false;
        if (ActiveVisual)
            ActiveVisual.SetActive(false);
        PickupableVisual.SetActive(true);
        DisposeTimer();
        // Any earlier timer is stopped first, so only one hide countdown runs at a time.
        hideTimer = this.WaitAndDo(7, StartHideAnimations);
    }

    private void StartHideAnimations()
    {
        // hideTimer is cleared on collection or activation, so a countdown that has been cancelled
        // does not hide the pickup.
        if (Animator && Animator.isActiveAndEnabled && hideTimer != null)
            Animator.SetTrigger("Hide");
    }

    public override void OnActive()
    {
        // These collider and visual changes only happen for power-ups that attach to the
        // collector.
        if (PowerUp.IsAttatchToCollectingTargeter)
        {
            DisposeTimer();
            ThisCollider.isTrigger = false;
            PowerUpTimer.IsEnabled = true;
            PickupableVisual.SetActive(false);
            if (ActiveVisual)
                ActiveVisual.SetActive(true);
        }
    }

    public override void OnInActive()
    {
        if (PowerUp.IsAttatchToCollectingTargeter)
        {
            PickupableVisual.SetActive(false);
            if (ActiveVisual)
                ActiveVisual.SetActive(false);
            PowerUpTimer.IsEnabled = false;
        }
    }


    protected void OnTriggerEnter(Collider other)
    {
        var targeterView = other.GetView<TargeterView>();
        if (targeterView)
            OnCollected(targeterView);
    }


    public void OnHideAnimationEnd()
    {
        // A null hideTimer means the power-up was collected or activated, so the end of an
        // animation then does not deactivate it.
        if (hideTimer != null)
        {
            PowerUp.DeActivate.Execute();
        }
    }

    public void OnShowAnimationEnded()
    {
        // The pickup radius is applied only after the show animation ends.
        ThisCollider.radius = ColliderSize;
    }

    private void DisposeTimer()
    {
        // Clearing a pending Hide trigger keeps it from firing on a later animator update.
        Animator.ResetTrigger("Hide");
        if (hideTimer != null)
        {
            StopCoroutine(hideTimer);
            hideTimer = null;
        }
    }

    public void OnCollected(TargeterView targeterView)
    {
        // Mystery power-ups skip timer disposal, parenting and feedback, but they still record the
        // targeter and activate.
        if (!(this is MysteryPowerUpView))
        {
            DisposeTimer();
            if (PowerUp.IsAttatchToCollectingTargeter)
            {
                // With worldPositionStays false the local transform values are then reset, so the
                // power-up sits at the targeter's origin at unit scale.
                transform.SetParent(targeterView.transform, false);
                transform.localScale = Vector3.one;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                transform.SetAsLastSibling();
            }

            // Shockwave, sound and label only appear when the collector is a player ship.
            if (targeterView is PlayerView)
            {
                Animator.SetTrigger("Show");
                ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("PowerUpShockwave", null, ThisTransform.position);
                AudioPlayer.Instance.PlayPowerUp(ViewName);
                Extensions.PopLabel(targeterView.ThisTransform.position, PowerUp.DisplayName);
            }
        }

        affectedTargeterView = targeterView;
        
        ExecuteActivate(targeterView.ViewModelObject as TargeterViewModel);
    }

    public virtual bool HandleCollision(Transform colliderTransform)
    {
        return false;
    }

}
