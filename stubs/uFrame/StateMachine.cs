// Stands in for uFrame 1.x's Invert.StateMachine: states, transitions and triggers fed by commands.
using System;
using System.Collections.Generic;
using UFrame.MVVM;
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

        public void Transition(StateTransition transition) => Value = transition.To;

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

        public void OnNext(Unit value) => StateMachine.Value?.Trigger(this);
        public void OnError(Exception error) { }
        public void OnCompleted() { }

        /// <summary>Fires this trigger each time the computed flag becomes true.</summary>
        public void AddComputer(P<bool> computer)
        {
            computer.Subscribe(new ActionObserver<bool>(value => { if (value) OnNext(Unit.Default); }));
        }
    }
}
