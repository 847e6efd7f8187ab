/*
 * Builds the targeter's state machine on Invert.StateMachine: each of the five triggers and four
 * states is created lazily on first read and reused after, and Compose gives every state its
 * transitions and binds them to the shared triggers. A trigger moves the machine only from a state
 * that has added it, so the same trigger can work in one state and do nothing in another; Die, for
 * instance, leads to Dead from AttackMode and GettingHit but not from Idle.
 */
using System.Collections.Generic;
using Invert.StateMachine;

/// <summary>
/// Targeter graph. It starts in Idle; SetTarget (LockOn) leads to AttackMode, a hit to GettingHit
/// until the stun ends, Die to Dead and only Respawn out of Dead.
/// </summary>
public class TargeterState : StateMachine
{

        /// <summary>
        /// LockOn's trigger, bound by Idle and GettingHit, both leading to AttackMode.
        /// </summary>
        private StateMachineTrigger _LockOn;

        /// <summary>
        /// Relax's trigger, bound in AttackMode and GettingHit, both leading to Idle.
        /// </summary>
        private StateMachineTrigger _Relax;

        /// <summary>
        /// GetHit's trigger; only Idle and AttackMode bind it, so a second hit while in GettingHit
        /// has no transition.
        /// </summary>
        private StateMachineTrigger _GetHit;

        /// <summary>
        /// Die's trigger; Idle does not bind it, so Die fired from Idle moves nothing.
        /// </summary>
        private StateMachineTrigger _Die;

        private StateMachineTrigger _Respawn;

        private Idle _Idle;

        private AttackMode _AttackMode;

        private GettingHit _GettingHit;

        private Dead _Dead;

        public TargeterState(ViewModel vm, string propertyName) : base(vm, propertyName)
        {
        }

        /// <summary>
        /// Created once on first read, so every state that binds it holds the same trigger object.
        /// </summary>
        public virtual StateMachineTrigger LockOn
        {
            get
            {
                if (this._LockOn == null)
                {
                    this._LockOn = new StateMachineTrigger(this, "LockOn");
                }
                return this._LockOn;
            }
        }

        public virtual StateMachineTrigger Relax
        {
            get
            {
                if (this._Relax == null)
                {
                    this._Relax = new StateMachineTrigger(this, "Relax");
                }
                return this._Relax;
            }
        }

        public virtual StateMachineTrigger GetHit
        {
            get
            {
                if (this._GetHit == null)
                {
                    this._GetHit = new StateMachineTrigger(this, "GetHit");
                }
                return this._GetHit;
            }
        }

        public virtual StateMachineTrigger Die
        {
            get
            {
                if (this._Die == null)
                {
                    this._Die = new StateMachineTrigger(this, "Die");
                }
                return this._Die;
            }
        }

        public virtual StateMachineTrigger Respawn
        {
            get
            {
                if (this._Respawn == null)
                {
                    this._Respawn = new StateMachineTrigger(this, "Respawn");
                }
                return this._Respawn;
            }
        }

        /// <summary>
        /// Idle is the start; Compose leads back to it from AttackMode and GettingHit by Relax and
        /// from Dead by Respawn.
        /// </summary>
        public override State StartState
        {
            get
            {
                return this.Idle;
            }
        }

        public virtual Idle Idle
        {
            get
            {
                if (this._Idle == null)
                {
                    this._Idle = new Idle();
                }
                return this._Idle;
            }
        }

        public virtual AttackMode AttackMode
        {
            get
            {
                if (this._AttackMode == null)
                {
                    this._AttackMode = new AttackMode();
                }
                return this._AttackMode;
            }
        }

        public virtual GettingHit GettingHit
        {
            get
            {
                if (this._GettingHit == null)
                {
                    this._GettingHit = new GettingHit();
                }
                return this._GettingHit;
            }
        }

        public virtual Dead Dead
        {
            get
            {
                if (this._Dead == null)
                {
                    this._Dead = new Dead();
                }
                return this._Dead;
            }
        }

        /// <summary>
        /// Base first, then each state in turn: machine set, transitions made, triggers bound,
        /// state added; the list ends as Idle, AttackMode, GettingHit, Dead.
        /// </summary>
        public override void Compose(List<State> states)
        {
            base.Compose(states);
            this.Idle.StateMachine = this;
            // Idle answers only GetHit and LockOn; Relax, Die and Respawn have no binding here.
            this.Idle.GetHit = new StateTransition("GetHit", this.Idle, this.GettingHit);
            this.Idle.LockOn = new StateTransition("LockOn", this.Idle, this.AttackMode);
            this.Idle.AddTrigger(this.GetHit, this.Idle.GetHit);
            this.Idle.AddTrigger(this.LockOn, this.Idle.LockOn);
            states.Add(this.Idle);
            this.AttackMode.StateMachine = this;
            this.AttackMode.GetHit = new StateTransition("GetHit", this.AttackMode, this.GettingHit);
            this.AttackMode.Relax = new StateTransition("Relax", this.AttackMode, this.Idle);
            // Besides GettingHit, AttackMode is the only state from which Die reaches Dead.
            this.AttackMode.Die = new StateTransition("Die", this.AttackMode, this.Dead);
            this.AttackMode.AddTrigger(this.GetHit, this.AttackMode.GetHit);
            this.AttackMode.AddTrigger(this.Relax, this.AttackMode.Relax);
            this.AttackMode.AddTrigger(this.Die, this.AttackMode.Die);
            states.Add(this.AttackMode);
            // The stun ends when the targeter recovers with SetTarget or Relax.
            this.GettingHit.StateMachine = this;
            // LockOn out of GettingHit goes straight to AttackMode without passing Idle.
            this.GettingHit.LockOn = new StateTransition("LockOn", this.GettingHit, this.AttackMode);
            this.GettingHit.Relax = new StateTransition("Relax", this.GettingHit, this.Idle);
            this.GettingHit.Die = new StateTransition("Die", this.GettingHit, this.Dead);
            this.GettingHit.AddTrigger(this.LockOn, this.GettingHit.LockOn);
            this.GettingHit.AddTrigger(this.Relax, this.GettingHit.Relax);
            this.GettingHit.AddTrigger(this.Die, this.GettingHit.Die);
            states.Add(this.GettingHit);
            this.Dead.StateMachine = this;
            // Dead binds only Respawn, so every other trigger is ignored until the targeter
            // respawns.
            this.Dead.Respawn = new StateTransition("Respawn", this.Dead, this.Idle);
            this.Dead.AddTrigger(this.Respawn, this.Dead.Respawn);
            states.Add(this.Dead);
        }
}
