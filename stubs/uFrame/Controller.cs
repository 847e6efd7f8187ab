// Stands in for uFrame 1.x Controller: makes its view models, initializes them and runs commands.
namespace uFrame.MVVM
{
    public abstract class Controller
    {
        private bool injected;

        /// <summary>Set by scene managers; a controller made with new and left without one uses GameManager.Container.</summary>
        public IGameContainer Container { get; set; }

        /// <summary>Makes a new view model of this controller's kind (its constructor wires, binds and initializes it).</summary>
        public virtual ViewModel CreateEmpty() => null;

        public ViewModel Create()
        {
            EnsureInjected();
            return CreateEmpty();
        }

        public virtual void Initialize(ViewModel viewModel) { }

        public void ExecuteCommand(ICommand command) => command.Execute(null);

        public void ExecuteCommand<TArgument>(ICommandWith<TArgument> command, TArgument argument) => command.Execute(argument);

        /// <summary>
        /// Fills the [Inject] properties once, on first use, for controllers the container never
        /// injected (those made with new); InjectAll marks the registered ones done.
        /// </summary>
        internal void EnsureInjected()
        {
            if (injected) return;
            if (Container == null) Container = GameManager.Container;
            Container.Inject(this);
        }

        internal void MarkInjected() => injected = true;
    }
}
