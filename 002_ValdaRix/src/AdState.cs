/*
 * Declares the ad-flow state machine: its triggers and states, linked together in Compose. Each
 * trigger and state property creates its object on first read and returns that same object
 * afterwards. Compose, StartState and outside callers therefore share one instance per name. For
 * each state, Compose points it back to this machine, builds StateTransition objects to its target
 * states, pairs the machine's triggers with those transitions, and appends the state to the list.
 * AdFullyWatched and AdSkipped are given no transitions, so nothing in Compose leads out of them.
 */
using System.Collections.Generic;
using Invert.StateMachine;

/// <summary>
/// Ad graph. It starts in LoadingAd, because the LoadAd handler polls for the ad only while the
/// state is LoadingAd and runs before any trigger. Then ReadyToShowAd, ShowingAd and
/// AdFullyWatched; SkipAd ends in AdSkipped. No state takes LoadAd: each ad model is used once.
/// </summary>
public class AdState : StateMachine
{

        private StateMachineTrigger _LoadAd;

        private StateMachineTrigger _ShowLoadedAd;

        /// <summary>
        /// One SkipAd trigger serves two states: Compose pairs it with a separate transition in
        /// LoadingAd and in ShowingAd, and both lead to AdSkipped.
        /// </summary>
        private StateMachineTrigger _SkipAd;

        private StateMachineTrigger _CompleteAdWatch;

        private StateMachineTrigger _GetReadyToShowAd;

        private AdSkipped _AdSkipped;

        private LoadingAd _LoadingAd;

        private ReadyToShowAd _ReadyToShowAd;

        private ShowingAd _ShowingAd;

        private AdFullyWatched _AdFullyWatched;

        public AdState(ViewModel vm, string propertyName) : base(vm, propertyName)
        {
        }

        /// <summary>
        /// Each trigger is built on first read and then cached, so every later read returns the
        /// same object, which is the one Compose pairs with transitions.
        /// </summary>
        public virtual StateMachineTrigger LoadAd
        {
            get
            {
                if (this._LoadAd == null)
                {
                    this._LoadAd = new StateMachineTrigger(this, "LoadAd");
                }
                return this._LoadAd;
            }
        }

        public virtual StateMachineTrigger ShowLoadedAd
        {
            get
            {
                if (this._ShowLoadedAd == null)
                {
                    this._ShowLoadedAd = new StateMachineTrigger(this, "ShowLoadedAd");
                }
                return this._ShowLoadedAd;
            }
        }

        public virtual StateMachineTrigger SkipAd
        {
            get
            {
                if (this._SkipAd == null)
                {
                    this._SkipAd = new StateMachineTrigger(this, "SkipAd");
                }
                return this._SkipAd;
            }
        }

        public virtual StateMachineTrigger CompleteAdWatch
        {
            get
            {
                if (this._CompleteAdWatch == null)
                {
                    this._CompleteAdWatch = new StateMachineTrigger(this, "CompleteAdWatch");
                }
                return this._CompleteAdWatch;
            }
        }

        public virtual StateMachineTrigger GetReadyToShowAd
        {
            get
            {
                if (this._GetReadyToShowAd == null)
                {
                    this._GetReadyToShowAd = new StateMachineTrigger(this, "GetReadyToShowAd");
                }
                return this._GetReadyToShowAd;
            }
        }

        /// <summary>
        /// This reads the lazily built LoadingAd property, so the start state is the same instance
        /// that Compose wires and adds to the list.
        /// </summary>
        public override State StartState
        {
            get
            {
                return this.LoadingAd;
            }
        }

        /// <summary>
        /// States follow the same pattern: built on first use and cached, so the transitions made
        /// in Compose and the StartState property refer to one object per state.
        /// </summary>
        public virtual AdSkipped AdSkipped
        {
            get
            {
                if (this._AdSkipped == null)
                {
                    this._AdSkipped = new AdSkipped();
                }
                return this._AdSkipped;
            }
        }

        public virtual LoadingAd LoadingAd
        {
            get
            {
                if (this._LoadingAd == null)
                {
                    this._LoadingAd = new LoadingAd();
                }
                return this._LoadingAd;
            }
        }

        public virtual ReadyToShowAd ReadyToShowAd
        {
            get
            {
                if (this._ReadyToShowAd == null)
                {
                    this._ReadyToShowAd = new ReadyToShowAd();
                }
                return this._ReadyToShowAd;
            }
        }

        public virtual ShowingAd ShowingAd
        {
            get
            {
                if (this._ShowingAd == null)
                {
                    this._ShowingAd = new ShowingAd();
                }
                return this._ShowingAd;
            }
        }

        public virtual AdFullyWatched AdFullyWatched
        {
            get
            {
                if (this._AdFullyWatched == null)
                {
                    this._AdFullyWatched = new AdFullyWatched();
                }
                return this._AdFullyWatched;
            }
        }

        public override void Compose(List<State> states)
        {
            // The base gets the list first, and the five states below are then appended to it in
            // graph order.
            base.Compose(states);
            // Each state is linked to this machine before its transitions and trigger pairs are
            // added.
            this.LoadingAd.StateMachine = this;
            // LoadingAd has two exits: GetReadyToShowAd moves on to ReadyToShowAd, and SkipAd
            // gives up and goes to AdSkipped.
            this.LoadingAd.GetReadyToShowAd = new StateTransition("GetReadyToShowAd", this.LoadingAd, this.ReadyToShowAd);
            this.LoadingAd.SkipAd = new StateTransition("SkipAd", this.LoadingAd, this.AdSkipped);
            // AddTrigger pairs the machine-level trigger with the transition that belongs to this
            // state, so a given trigger can lead to different targets from different states.
            this.LoadingAd.AddTrigger(this.GetReadyToShowAd, this.LoadingAd.GetReadyToShowAd);
            this.LoadingAd.AddTrigger(this.SkipAd, this.LoadingAd.SkipAd);
            states.Add(this.LoadingAd);
            // ReadyToShowAd gets only ShowLoadedAd; the SkipAd trigger is not paired here, so this
            // state has no path to AdSkipped.
            this.ReadyToShowAd.StateMachine = this;
            this.ReadyToShowAd.ShowLoadedAd = new StateTransition("ShowLoadedAd", this.ReadyToShowAd, this.ShowingAd);
            this.ReadyToShowAd.AddTrigger(this.ShowLoadedAd, this.ReadyToShowAd.ShowLoadedAd);
            states.Add(this.ReadyToShowAd);
            this.ShowingAd.StateMachine = this;
            // ShowingAd ends in one of two ways: SkipAd goes to AdSkipped, and CompleteAdWatch
            // goes to AdFullyWatched.
            this.ShowingAd.SkipAd = new StateTransition("SkipAd", this.ShowingAd, this.AdSkipped);
            this.ShowingAd.CompleteAdWatch = new StateTransition("CompleteAdWatch", this.ShowingAd, this.AdFullyWatched);
            this.ShowingAd.AddTrigger(this.SkipAd, this.ShowingAd.SkipAd);
            this.ShowingAd.AddTrigger(this.CompleteAdWatch, this.ShowingAd.CompleteAdWatch);
            states.Add(this.ShowingAd);
            // Both end states are only linked and added to the list; neither is given a
            // transition.
            this.AdFullyWatched.StateMachine = this;
            states.Add(this.AdFullyWatched);
            this.AdSkipped.StateMachine = this;
            states.Add(this.AdSkipped);
        }
}
