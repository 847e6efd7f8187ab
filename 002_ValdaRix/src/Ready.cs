/*
 * Weapon state named "Ready" with two outgoing transitions, Charge and Fire, kept in settable
 * properties. ChargeTransition and FireTransition pass the stored transition to the inherited
 * Transition method.
 */
using Invert.IOC;
using Invert.MVC;
using UnityEngine;
using Ludiq;
using Invert.StateMachine;

public  class Ready : State
{
    
    /// <summary>
    /// Nothing in this class assigns these fields, so they hold null until set from outside through
    /// the properties.
    /// </summary>
    Invert.StateMachine.StateTransition _Charge;

    Invert.StateMachine.StateTransition _Fire;

    public Ready()
    {
    }

    
    
    public virtual Invert.StateMachine.StateTransition Charge
    {

        get
        {
            return _Charge;
        }


        set
        {
            _Charge = value;
        }
    }
    
    public virtual Invert.StateMachine.StateTransition Fire
    {

        get
        {
            return _Fire;
        }


        set
        {
            _Fire = value;
        }
    }
    
    public override string Name
    {

        get
        {
            // The returned name is a fixed literal, the same for every instance.
            return "Ready";
        }
    }
    
    void ChargeTransition() 
    {
        Transition(Charge);
    }

    void FireTransition() 
    {
        Transition(Fire);
    }


}
