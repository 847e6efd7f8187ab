// Stands in for uFrame 1.x's Invert.StateMachine: states, transitions and triggers fed by commands.
using System;
using System.Collections.Generic;
using uFrame.MVVM;
using UniRx;

namespace Invert.StateMachine
{
    public abstract class State
    {
        private readonly Dictionary<StateMachineTrigger, StateTransition> triggers = new Dictionary<StateMachineTrigger, StateTransition>();

        public abstract string Name { get; }
        public StateMachine StateMachine { get; set; }

        public void AddTrigger(StateMachineTrigger trigger, StateTransition transition) => triggers[trigger] = transition;

        /// <summary>Moves the machine along the transition (a null transition, one never composed, does nothing).</summary>
        public void Transition(StateTransition transition)
        {
            if (transition != null) StateMachine?.Transition(transition);
        }

        internal void Trigger(StateMachineTrigger trigger)
        {
            if (triggers.TryGetValue(trigger, out var transition)) Transition(transition);
        }

        public override string ToString() => Name;
    }

    public class StateTransition
    {
        public StateTransition(string name, State from, State to)
        {
            Name = name;
            From = from;
            To = to;
        }

        public string Name { get; }
        public State From { get; }
        public State To { get; }
    }

    /// <summary>A state-valued property: composes its states on creation and starts in StartState.</summary>
    public class StateMachine : P<State>
    {
        public StateMachine(ViewModel owner, string propertyName) : base(owner, propertyName)
        {
            Compose(States);
            Value = StartState;
        }

        public List<State> States { get; } = new List<State>();

        public virtual State StartState => null;

        public virtual void Compose(List<State> states) { }

        private readonly List<State> next = new List<State>();

        /// <summary>The state once the transitions still waiting (see Transition) are made: the one triggers fire from.</summary>
        internal State Latest => next.Count > 0 ? next[next.Count - 1] : Value;

        /// <summary>
        /// Moves to the transition's state. One asked for while subscribers are still being told of
        /// a state (a subscriber's command) waits until all have been, so each sees the states in order.
        /// </summary>
        public void Transition(StateTransition transition)
        {
            next.Add(transition.To);
            if (next.Count > 1) return;
            try { while (next.Count > 0) { Value = next[0]; next.RemoveAt(0); } }
            finally { next.Clear(); }
        }

        public void SetState(string stateName)
        {
            var state = States.Find(s => s.Name == stateName);
            if (state != null) Value = state;
        }
    }

    /// <summary>Fed by a command (or a computed flag turning true); fires the current state's transition for it.</summary>
    public class StateMachineTrigger : IObserver<Unit>
    {
        public StateMachineTrigger(StateMachine stateMachine, string name)
        {
            StateMachine = stateMachine;
            Name = name;
        }

        public StateMachine StateMachine { get; }
        public string Name { get; }

        public void OnNext(Unit value) => StateMachine.Latest?.Trigger(this);
        public void OnError(Exception error) { }
        public void OnCompleted() { }

        /// <summary>Fires this trigger each time the computed flag becomes true.</summary>
        public void AddComputer(P<bool> computer)
        {
            computer.Subscribe(new ActionObserver<bool>(value => { if (value) OnNext(Unit.Default); }));
        }
    }
}
