/*
 * State named "Pickupable" with two outgoing transitions, Activate and DeActivate, which are set
 * from outside; each private helper hands its own transition to the base State's Transition
 * method.
 */
using Invert.Common;
using UnityEngine;
using Invert.StateMachine;
using Invert.Core.GraphDesigner;
using Invert.Core.DiagramDebugger;
using Debug = System.Diagnostics.Debug;

public class Pickupable : State
{
    private StateTransition _Activate;
    private StateTransition _DeActivate;
    public virtual StateTransition Activate{
        get {
            return this._Activate;
        }
        set {
            this._Activate = value;
        }
    }
    public virtual StateTransition DeActivate{
        get {
            return this._DeActivate;
        }
        set {
            this._DeActivate = value;
        }
    }
    public override string Name {
        get {
            return "Pickupable";
        }
    }

    private void ActivateTransition()
    {
        this.Transition(this.Activate);
    }

    /// <summary>
    /// Like ActivateTransition, this passes the stored field unchanged, so an unassigned DeActivate
    /// goes through as null.
    /// </summary>
    private void DeActivateTransition()
    {
        this.Transition(this.DeActivate);
    }
}
