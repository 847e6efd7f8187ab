using System.Collections;
using System.Linq;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
///     Base class for PopUp messages
/// </summary>
public abstract class BasePopup : MonoBehaviour
{
    /// <summary>
    /// Animator bool parameter. True plays the show state and false the hide state; OnAnimationEdge
    /// reads it to tell a finished hide from a finished show.
    /// </summary>
    protected const string ANIMATOR_IS_SHOWN = "IsShown";

    public bool AllowOverlayAction = true;
    public bool AutoDismissByOverlay = true;
    public Vector3 Offset = Vector3.forward*-7f;
    public bool AutoSmoothMoveByOffset = true;
    public bool AutoHandleParticleSystems = true;

    /// <summary>
    /// Set by Dismiss and cleared on enable, so a pooled popup reused after a dismissal starts in
    /// the shown state.
    /// </summary>
    private bool isDismissing;
    protected ParticleSystem[] activeParticleSystems = new ParticleSystem[0];

    public Button BackgroundButton;
    protected Transform thisTransform;
    private Animator thisAnimator;

    #region Getters

    public Transform ThisTransform => thisTransform ?? (thisTransform = GetComponent<Transform>());

    protected Animator ThisAnimator => thisAnimator ?? (thisAnimator = GetComponent<Animator>());

    #endregion

    /// <summary>
    ///     Creates a new PopUpMessage of type P
    /// </summary>
    /// <returns></returns>
    protected static P CreatePopup<P>(UnityAction onCancel = null, Vector3? offsetOverride = null) where P : BasePopup
    {
        // Popups are pooled by type name, so the pooled object must be named exactly like the
        // class P.
        var pooler = ObjectPooler.Instance;
        var popUpName = typeof (P).Name;
        var popupObject = pooler.InstantiateOrGetPooledObject(popUpName, Vector3.zero, Quaternion.identity);

        if (!popupObject)
        {
            Debug.LogError("Failed to instantiate a popUp!");
        }

        // When the object lacks the component, P is added, but inspector-set fields such as
        // BackgroundButton are then empty.
        var popUp = popupObject.GetComponent<P>();
        if (!popUp)
        {
            popUp = popupObject.AddComponent<P>();
        }

        // Wired before the popup is placed and moved, so tapping the overlay works as soon as it
        // appears.
        popUp.SetDismissByBackgroundOverlay(onCancel);
        popUp.AddToCanvas();

        if (popUp.AutoSmoothMoveByOffset)
        {
            if (offsetOverride.HasValue)
            {
                popUp.Offset = offsetOverride.Value;
            }

            popUp.StartCoroutine(popUp.MoveToPlace());
        }

        return popUp;
    }

    protected virtual void OnEnable()
    {
        isDismissing = false;
        ThisAnimator.SetBool(ANIMATOR_IS_SHOWN, true);
    }

    /// <summary>
    ///     Adds the popup to our canvas
    /// </summary>
    protected virtual void AddToCanvas()
    {
        gameObject.AddToCanvas();
    }

    /// <summary>
    /// Attaches an event to the background overlay button to dismiss the popup on click
    /// </summary>
    /// <param name="onClose"></param>
    protected void SetDismissByBackgroundOverlay(UnityAction onClose)
    {
        if (BackgroundButton && AllowOverlayAction)
        {
            // Clears handlers from an earlier use of this pooled popup; without this, each reuse
            // would stack another dismiss call.
            BackgroundButton.onClick.RemoveAllListeners();

            if (onClose != null)
            {
                BackgroundButton.onClick.AddListener(onClose);
            }

            if (AutoDismissByOverlay)
            {
                BackgroundButton.onClick.AddListener(() =>
                {
                    // The flags are read again at click time, so turning them off later stops the
                    // auto dismiss without rewiring.
                    if (AllowOverlayAction && AutoDismissByOverlay)
                    {
                        Dismiss();
                    }
                });
            }
        }
    }

    /// <summary>
    ///     Moves the popup to his final place in the scene
    /// </summary>
    /// <returns></returns>
    protected IEnumerator MoveToPlace()
    {
        while (Vector3.Distance(ThisTransform.localPosition, Offset) > 0.1f)
        {
            // Unscaled time keeps the slide running while timeScale is 0. Each frame covers about
            // 7×deltaTime of the remaining gap, e.g. 7×0.016 ≈ 11% at 60 fps, so it eases out.
            ThisTransform.localPosition = Vector3.Lerp(ThisTransform.localPosition, Offset, Time.unscaledDeltaTime*7f);
            yield return null;
        }
    }

    /// <summary>
    /// Disable currently active particle systems.
    /// </summary>
    protected void DisableParticleSystems()
    {
        // Only while shown, so the hide animation's edge does not pause particles again and
        // overwrite the saved list.
        if (ThisAnimator.isActiveAndEnabled && ThisAnimator.GetBool(ANIMATOR_IS_SHOWN))
        {
            // Stop emission of all active particle systems.
            activeParticleSystems = FindObjectsOfType<ParticleSystem>()
                .Where(p =>
                    p
                    && p.gameObject
                    && p.gameObject.activeInHierarchy
                    && p.enableEmission)
                .ToArray();

            foreach (var particleSystem in activeParticleSystems)
            {
                particleSystem.enableEmission = false;
            }
        }
    }

    /// <summary>
    /// Re-enable particle systems that were active at the PopUp's start.
    /// </summary>
    protected void EnableParticleSystems()
    {
        // Only systems saved at show time that still exist and are currently inactive or not
        // emitting get emission turned back on.
        var tmpActive = activeParticleSystems.Where(p =>
            p
            && p.gameObject
            && (!p.gameObject.activeInHierarchy
                || !p.enableEmission));

        foreach (var particleSystem in tmpActive)
        {
            particleSystem.enableEmission = true;
        }
    }

    /// <summary>
    ///     Auto invoked by animation events
    /// </summary>
    public void OnAnimationEdge()
    {
        // Waits a frame so animator parameter and state changes made this frame are settled before
        // they are checked.
        this.WaitFrameAndDo(() =>
        {
            // Runs for the end of the hide animation only; the show edge goes on to pause
            // particles.
            if (isDismissing && !ThisAnimator.GetBool(ANIMATOR_IS_SHOWN))
            {
                OnDismissed();
            }

            if (AutoHandleParticleSystems)
            {
                DisableParticleSystems();
            }
        });
    }

    /// <summary>
    ///     Called when the PopUp has finished dismissing it's animation
    /// </summary>
    protected virtual void OnDismissed()
    {
        if (AutoHandleParticleSystems)
        {
            EnableParticleSystems();
        }

        // Returns the object to the pool instead of destroying it; OnEnable resets the state on
        // reuse.
        ObjectPooler.Instance.PoolObject(gameObject);
    }

    /// <summary>
    ///     Dismisses the popup.
    /// </summary>
    public virtual void Dismiss()
    {
        isDismissing = true;
        ThisAnimator.SetBool(ANIMATOR_IS_SHOWN, false);
    }
}
