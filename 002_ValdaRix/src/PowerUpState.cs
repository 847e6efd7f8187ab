/*
 * Builds a power-up's state machine on Invert.StateMachine: each trigger and state is created
 * lazily, once, by its property, and Compose wires each state's transitions to the shared triggers
 * before adding the states to the list. A trigger moves the machine only from a state that has
 * added it: Pickupable answers both triggers, Active only DeActivate and InActive only Activate.
 * After leaving Pickupable the machine alternates between Active and InActive, and no transition
 * leads back to Pickupable.
 */
using System.Collections.Generic;
using Invert.StateMachine;

/// <summary>
/// Power-up graph. It starts in Pickupable; Activate leads to Active, DeActivate to InActive.
/// </summary>
public class PowerUpState : StateMachine
{

        /// <summary>
        /// Made on the first read of Activate; Pickupable and InActive bind this same object.
        /// </summary>
        private StateMachineTrigger _Activate;

        private StateMachineTrigger _DeActivate;

        private Pickupable _Pickupable;

        private Active _Active;

        private InActive _InActive;

        public PowerUpState(ViewModel vm, string propertyName) : base(vm, propertyName)
        {
        }

        /// <summary>
        /// The first read creates the trigger and later reads return it, so every state registers
        /// one shared object.
        /// </summary>
        public virtual StateMachineTrigger Activate
        {
            get
            {
                if (this._Activate == null)
                {
                    this._Activate = new StateMachineTrigger(this, "Activate");
                }
                return this._Activate;
            }
        }

        public virtual StateMachineTrigger DeActivate
        {
            get
            {
                if (this._DeActivate == null)
                {
                    this._DeActivate = new StateMachineTrigger(this, "DeActivate");
                }
                return this._DeActivate;
            }
        }

        public override State StartState
        {
            get
            {
                return this.Pickupable;
            }
        }

        public virtual Pickupable Pickupable
        {
            get
            {
                if (this._Pickupable == null)
                {
                    this._Pickupable = new Pickupable();
                }
                return this._Pickupable;
            }
        }

        public virtual Active Active
        {
            get
            {
                if (this._Active == null)
                {
                    this._Active = new Active();
                }
                return this._Active;
            }
        }

        public virtual InActive InActive
        {
            get
            {
                if (this._InActive == null)
                {
                    this._InActive = new InActive();
                }
                return this._InActive;
            }
        }

        /// <summary>
        /// The base runs first; each state then gets its machine, transitions and trigger bindings
        /// before being added, so the list ends as Pickupable, Active, InActive.
        /// </summary>
        public override void Compose(List<State> states)
        {
            base.Compose(states);
            this.Pickupable.StateMachine = this;
            this.Pickupable.Activate = new StateTransition("Activate", this.Pickupable, this.Active);
            this.Pickupable.DeActivate = new StateTransition("DeActivate", this.Pickupable, this.InActive);
            this.Pickupable.AddTrigger(this.Activate, this.Pickupable.Activate);
            this.Pickupable.AddTrigger(this.DeActivate, this.Pickupable.DeActivate);
            states.Add(this.Pickupable);
            this.Active.StateMachine = this;
            // Active has no Activate transition, so firing Activate while active finds no binding
            // here.
            this.Active.DeActivate = new StateTransition("DeActivate", this.Active, this.InActive);
            this.Active.AddTrigger(this.DeActivate, this.Active.DeActivate);
            states.Add(this.Active);
            this.InActive.StateMachine = this;
            this.InActive.Activate = new StateTransition("Activate", this.InActive, this.Active);
            this.InActive.AddTrigger(this.Activate, this.InActive.Activate);
            states.Add(this.InActive);
        }
}
