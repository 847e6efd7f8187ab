/*
 * State-machine state named "InActive" with a single outgoing transition, Activate, which is
 * assigned from outside; ActivateTransition hands it to the base State's Transition method.
 */
using Invert.Common;
using UnityEngine;
using Invert.StateMachine;
using Invert.Core.GraphDesigner;
using Invert.Core.DiagramDebugger;
using Debug = System.Diagnostics.Debug;

public class InActive : State
{
    private StateTransition _Activate;
    public virtual StateTransition Activate{
        get {
            return this._Activate;
        }
        set {
            this._Activate = value;
        }
    }
    public override string Name {
        get {
            return "InActive";
        }
    }

    private void ActivateTransition()
    {
        // Passes the stored field as it is, so an Activate that was never assigned goes through as
        // null.
        this.Transition(this.Activate);
    }
}
