/*
 * Wraps an object's position to the opposite edge of the camera's bounds when it leaves them, so
 * it reappears on the far side. InitRenderer finds a renderer on the given parent or its children,
 * hooks LoopPosition to an OutOfScreenNotifier on it, and also polls LoopPosition every fixed
 * update when there is no renderer or the game runs in the editor. OnDisable stops that poll, and
 * OnEnable rebuilds it through InitRenderer with the last parent. The remaining members forward
 * commands to the view's Targeter view model.
 */
using UnityEngine;

using System;
using System.Linq;
using ValdaRix.Extensions;
using UniRx;


public class Looper : ViewComponent
{
    /// <summary>
    /// Fixed-update poll subscription; null means no poll is running, which OnEnable checks before
    /// re-initialising.
    /// </summary>
    private IDisposable update;
    /// <summary>
    /// Camera bounds computed on the first LoopPosition call and reused afterwards, so later camera
    /// changes are not picked up.
    /// </summary>
    private Nullable<Bounds> cachedCameraBounds;
    private Component rendererParent;
    protected Transform thisTransform;
    protected OutOfScreenNotifier notifer;

    public override void Awake()
    {
        base.Awake();

        InitRenderer(this);
    }

    /// <summary>
    /// Can be called again with a different parent; any earlier fixed-update poll and notifier
    /// hook are removed first so only one runs at a time.
    /// </summary>
    public void InitRenderer(Component parent)
    {
        rendererParent = parent;
        var thisRenderer = parent.GetComponent<Renderer>();

        if (!thisTransform)
        {
            thisTransform = GetComponent<Transform>();
        }

        if (!thisRenderer)
        {
            // The true argument makes inactive children count too; the first renderer found is
            // used.
            thisRenderer = parent.GetComponentsInChildren<Renderer>(true).FirstOrDefault();
        }

        if (update != null)
        {
            update.Dispose();
            update = null;
        }

        if (notifer)
        {
            notifer.OnOutOfScreen -= LoopPosition;
        }

        if (thisRenderer)
        {
            // GetComponentInChildren also checks the renderer's own object, so an existing
            // notifier there is reused instead of a second one being added.
            notifer = thisRenderer.GetComponentInChildren<OutOfScreenNotifier>();
            if (!notifer)
            {
                notifer = thisRenderer.gameObject.AddComponent<OutOfScreenNotifier>();
            }
            notifer.OnOutOfScreen += LoopPosition;
        }

        // In the editor the poll runs even alongside the notifier hook.
        if (!thisRenderer || Application.isEditor)
        {
            update = Observable.EveryFixedUpdate()
                .Subscribe(_ =>
                    {
                        LoopPosition();
                    })
                .DisposeWith(gameObject)
                .DisposeWith(Targeter);
        }
    }

    protected virtual void LoopPosition()
    {
        if (thisTransform)
        {
            var pos = thisTransform.position;
            Bounds camBound = cachedCameraBounds ?? (cachedCameraBounds = Camera.main.OrthographicBounds(new Vector2(1, 1))).Value;

            // Each axis is wrapped on its own: for bounds min.x -5 and max.x 5, x 5.2 becomes -5,
            // x -6 becomes 5, and x 3 stays.
            pos.x = pos.x > camBound.max.x ? camBound.min.x : (pos.x < camBound.min.x ? camBound.max.x : pos.x);
            pos.y = pos.y > camBound.max.y ? camBound.min.y : (pos.y < camBound.min.y ? camBound.max.y : pos.y);

            thisTransform.position = pos;
        }
        else
        {
            if (update != null)
            {
                update.Dispose();
            }
        }
    }

    protected void OnEnable()
    {
        // The poll that OnDisable stopped starts again, for the parent last given.
        if (update == null && rendererParent)
        {
            InitRenderer(rendererParent);
        }
    }

    protected void OnDisable()
    {
        if (update != null)
        {
            update.Dispose();
            update = null;
        }
    }

    protected void OnDestroy()
    {
        if (update != null)
        {
            update.Dispose();
        }
    }

    public virtual TargeterViewModel Targeter
    {
        // Explicit cast: throws if the view's model is not a TargeterViewModel.
        get { return (TargeterViewModel)View.ViewModelObject; }
    }

    public virtual void ExecuteSetTarget(TargeterViewModel targeter)
    {
        View.ExecuteCommand<TargeterViewModel>(Targeter.SetTarget, targeter);
    }

    public virtual void ExecuteRelax()
    {
        View.ExecuteCommand(Targeter.Relax);
    }

    public virtual void ExecuteGetHit(float arg)
    {
        View.ExecuteCommand<float>(Targeter.GetHit, arg);
    }

    public virtual void ExecuteDie()
    {
        View.ExecuteCommand(Targeter.Die);
    }

    public virtual void ExecuteRespawn()
    {
        View.ExecuteCommand(Targeter.Respawn);
    }

    public virtual void ExecuteChargeWeapon(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(Targeter.ChargeWeapon, arg);
    }

    public virtual void ExecuteReleaseWeapon(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(Targeter.ReleaseWeapon, arg);
    }

    public virtual void ExecuteSpawnTurret()
    {
        View.ExecuteCommand(Targeter.SpawnTurret);
    }
}
