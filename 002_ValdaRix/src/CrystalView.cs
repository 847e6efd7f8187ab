using ValdaRix.Extensions;
using UnityEngine;

/// <summary>
/// Inherit from this base class to create a new implementation of CrystalView.
/// This class will use CrystalViewViewModel as its view mode. Override CreateViewModel to use a derived type.
/// This class will apply any changes on CrystalView (including subclasses) to the bound GameObject.
/// </summary>
public class CrystalView : CrystalViewViewBase {
	// Stub methods in CrystalView are called by base class.
    public AutoRotation AutoRotation;
    public Animator Animator;
    public float ZRange = 17f;
    public float MinScaleRange = 0.5f;
    public float MaxScaleRange = 1.5f;
    private Coroutine hideTimer;
    public override void OnEnable()
    {
        base.OnEnable();

        // A pooled crystal is enabled again on reuse. Any earlier timer is stopped and its Hide
        // trigger cleared before a new 7 second timer starts.
        if (isActiveAndEnabled)
        {
            DisposeTimer();
            hideTimer = this.WaitAndDo(7f, StartHideAnimations);
        }
    }


    private void DisposeTimer()
    {
        Animator.ResetTrigger("Hide");
        if (hideTimer != null)
        {
            StopCoroutine(hideTimer);
            hideTimer = null;
        }
    }

    public void OnHideAnimationEnd()
    {
        ObjectPooler.Instance.PoolObject(gameObject);
    }

    public void OnShowAnimationEnded()
    {
    }

    private void StartHideAnimations()
    {
        // A null timer means it was disposed, for example by collection, so no Hide trigger is
        // set.
        if (Animator && Animator.isActiveAndEnabled && hideTimer!=null)
            Animator.SetTrigger("Hide");
    }
    
    public void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.HasTag(GameTag.Player))
              GetHit(collision.transform.position);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.HasTag(GameTag.Player))
            GetHit(other.transform.position);
    }

    private void GetHit(Vector3 position)
    {
        // The timer is stopped before pooling so a pending hide cannot trigger on the pooled
        // object.
        DisposeTimer();

       
        position.CreateShockWaveHere();
        
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Currency, true);

        // With BaseAmount 100 and ComboBonus 20, this gives a lime "100" followed by a yellow
        // "+20".
        string label = string.Format("<color=lime>{0:N0}</color>", Crystal.BaseAmount);

        if (Crystal.ComboBonus > 0)
            label += string.Format("<color=#ffd500ff>+{0:N0}</color>", Crystal.ComboBonus);

        position.PopLabel(label);
        
        
        // Collect runs before pooling, while the crystal's data is still bound.
        Crystal.Collect.Execute(null);
        ObjectPooler.Instance.PoolObject(gameObject);
    }
}
