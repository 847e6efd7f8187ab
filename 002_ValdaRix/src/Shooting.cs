/*
 * Weapon state named "Shooting" with one outgoing transition, Cooldown. CooldownTransition passes
 * that stored transition to the inherited Transition method.
 */
using Invert.IOC;
using Invert.MVC;
using UnityEngine;
using Ludiq;
using Invert.StateMachine;

public  class Shooting : State
{
    
    /// <summary>
    /// Stays null until the Cooldown property is set from outside.
    /// </summary>
    Invert.StateMachine.StateTransition _Cooldown;

    public Shooting()
    {
    }

    
    
    public virtual Invert.StateMachine.StateTransition Cooldown
    {

        get
        {
            return _Cooldown;
        }


        set
        {
            _Cooldown = value;
        }
    }
    
    public override string Name
    {

        get
        {
            return "Shooting";
        }
    }
    
    void CooldownTransition() 
    {
        Transition(Cooldown);
    }


}
