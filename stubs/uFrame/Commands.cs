// Stands in for uFrame 1.x commands: fire the state-machine triggers, run the controller's handler, then tell the other subscribers (bindings).
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

namespace uFrame.MVVM
{
    public interface ICommand : System.IObservable<Unit>
    {
        void Execute(object parameter);
    }

    public interface ICommandWith<TArgument> : ICommand
    {
        void Execute(TArgument argument);
    }

    public abstract class CommandBase : ICommand
    {
        private readonly List<IObserver<Unit>> observers = new List<IObserver<Unit>>();

        public abstract void Execute(object parameter);

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            observers.Add(observer);
            return new Unsubscriber(() => observers.Remove(observer));
        }

        protected void Run(Delegate handler, Action call)
        {
            // The state moves first: handlers test the state their command has led to (e.g.
            // PowerUpController.DeActivate, TargeterController.GetHit on a targeter at Idle); the
            // …Executed bindings hear of the command after its handler.
            var subscribers = observers.ToArray();
            foreach (var trigger in subscribers.OfType<Invert.StateMachine.StateMachineTrigger>()) trigger.OnNext(Unit.Default);
            (handler?.Target as Controller)?.EnsureInjected();
            call();
            foreach (var observer in subscribers.Where(o => !(o is Invert.StateMachine.StateMachineTrigger))) observer.OnNext(Unit.Default);
        }
    }

    /// <summary>A command with no argument; the handler gets the view model that owns the command.</summary>
    public class CommandWithSender<TSender> : CommandBase
    {
        private readonly TSender sender;
        private readonly Action<TSender> handler;

        public CommandWithSender(TSender sender, Action<TSender> handler)
        {
            this.sender = sender;
            this.handler = handler;
        }

        /// <summary>The parameter is not used: the handler always gets the sender.</summary>
        public override void Execute(object parameter = null) => Run(handler, () => handler?.Invoke(sender));
    }

    public class CommandWithSenderAndArgument<TSender, TArgument> : CommandBase, ICommandWith<TArgument>
    {
        private readonly TSender sender;
        private readonly Action<TSender, TArgument> handler;

        public CommandWithSenderAndArgument(TSender sender, Action<TSender, TArgument> handler)
        {
            this.sender = sender;
            this.handler = handler;
        }

        public void Execute(TArgument argument) => Run(handler, () => handler?.Invoke(sender, argument));

        public override void Execute(object parameter) => Execute(parameter == null ? default(TArgument) : (TArgument)parameter);
    }
}
