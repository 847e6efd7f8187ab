// Stands in for uFrame 1.x views: ViewBase (model creation, binding, child views, commands) and ViewComponent.
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace uFrame.MVVM
{
    public abstract class ViewBase : MonoBehaviour, IBindable
    {
        private static readonly Dictionary<Type, Type> viewTypes = new Dictionary<Type, Type>();
        /// <summary>The model InstantiateView hands to the view it is creating, picked up in Awake.</summary>
        private static ViewModel pendingModel;

        private readonly List<IDisposable> bindings = new List<IDisposable>();
        /// <summary>What was tied to the view outside its Bind (e.g. by its components as they are enabled): disposed with the view, not with its model.</summary>
        private readonly List<IDisposable> lifetime = new List<IDisposable>();
        private ViewModel model;
        private bool awoken, started, bound, binding, firstRealEnableDone;

        /// <summary>Setting another model on a started view unbinds the old one and binds the new one.</summary>
        public ViewModel ViewModelObject
        {
            get => model;
            set
            {
                if (ReferenceEquals(model, value)) return;
                UnbindView();
                model = value;
                if ((started || awoken) && model != null) { started = true; BindView(); }
            }
        }

        /// <summary>The name of a shared view model registered in the container; null for a view with its own model.</summary>
        public virtual string DefaultIdentifier => null;
        public virtual Type ViewModelType => typeof(ViewModel);
        public string ViewName => (model != null ? model.GetType().Name : GetType().Name).Replace("ViewModel", string.Empty);

        /// <summary>Makes the model for a view that was not given one.</summary>
        public virtual ViewModel CreateModel() => null;

        /// <summary>The shared instance named DefaultIdentifier when the container holds one, otherwise a new model from the controller.</summary>
        public ViewModel RequestViewModel(Controller controller)
        {
            if (DefaultIdentifier != null && GameManager.Container.Resolve(ViewModelType, DefaultIdentifier) is ViewModel shared)
                return shared;
            return controller?.Create();
        }

        /// <summary>Copies inspector values into the model, once for each model.</summary>
        protected virtual void InitializeViewModel(ViewModel viewModel) { }

        public virtual void Bind() { }
        public virtual void AfterBind() { }
        protected virtual void OnFirstRealEnable() { }

        /// <summary>A view on an instantiated object gets its model at Awake but binds when its maker hands it one, or at Start.</summary>
        public virtual void Awake()
        {
            awoken = true;
            if (gameObject.cloned && pendingModel == null) MakeModel();
            else StartUp();
        }
        public virtual void Start() => StartUp();

        public virtual void OnEnable() => FirstRealEnable();

        /// <summary>OnFirstRealEnable runs once, the first time the view is enabled with its model bound.</summary>
        private void FirstRealEnable()
        {
            if (!bound || firstRealEnableDone || !isActiveAndEnabled) return;
            firstRealEnableDone = true;
            OnFirstRealEnable();
        }

        public virtual void OnDisable() { }
        public virtual void Update() { }
        public virtual void OnDestroy()
        {
            UnbindView();
            var old = lifetime.ToArray();
            lifetime.Clear();
            foreach (var disposable in old) disposable.Dispose();
        }

        /// <summary>Once, at Awake (or Start): the view's model, then Bind and AfterBind.</summary>
        private void StartUp()
        {
            if (started) return;
            started = true;
            MakeModel();
            if (model != null) BindView();
        }

        /// <summary>A view with no model gets one (after the scene manager has set the scene up) from CreateModel and InitializeViewModel.</summary>
        private void MakeModel()
        {
            if (model == null && pendingModel != null && ViewModelType.IsInstanceOfType(pendingModel))
            {
                model = pendingModel;
                pendingModel = null;
            }
            if (model == null)
            {
                GameManager.EnsureSceneStarted();
                var created = CreateModel();
                if (created != null)
                {
                    // A shared model takes the inspector values of the first view that binds to it only.
                    if (!created.InitializedByView) { created.InitializedByView = true; InitializeViewModel(created); }
                    model = created;
                }
            }
        }

        private void BindView()
        {
            bound = binding = true;
            try { Bind(); AfterBind(); }
            finally { binding = false; }
            FirstRealEnable();
        }

        private void UnbindView()
        {
            if (!bound) return;
            bound = false;
            var old = bindings.ToArray();
            bindings.Clear();
            foreach (var binding in old) binding.Dispose();
        }

        public void AddBinding(IDisposable binding) => (this.binding ? bindings : lifetime).Add(binding);

        /// <summary>
        /// Makes a child view for the model from the Resources prefab named after it ("ShipViewModel"
        /// gives "Ship"); the view type ("ShipView") is added when the prefab lacks a view.
        /// </summary>
        public ViewBase InstantiateView(ViewModel viewModel)
        {
            var name = viewModel.GetType().Name.Replace("ViewModel", string.Empty);
            var prefab = Resources.Load<GameObject>(name);
            pendingModel = viewModel;
            try
            {
                var go = prefab ? Instantiate(prefab, transform) : new GameObject(name);
                go.name = name;
                if (!prefab) go.transform.SetParent(transform, false);
                var view = go.GetComponent<ViewBase>();
                if (!view)
                {
                    var viewType = FindViewType(viewModel.GetType());
                    if (viewType == null)
                    {
                        Debug.LogError("No view type for " + viewModel.GetType().Name);
                        return null;
                    }
                    view = (ViewBase)go.AddComponent(viewType);
                }
                view.ViewModelObject = viewModel;
                return view;
            }
            finally
            {
                pendingModel = null;
            }
        }

        private static Type FindViewType(Type modelType)
        {
            if (viewTypes.TryGetValue(modelType, out var found)) return found;
            for (var t = modelType; t != null && t != typeof(ViewModel) && found == null; t = t.BaseType)
            {
                var viewName = t.Name.Replace("ViewModel", "View");
                found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                    .FirstOrDefault(v => v.Name == viewName && typeof(ViewBase).IsAssignableFrom(v) && !v.IsAbstract);
            }
            return viewTypes[modelType] = found;
        }

        private static IEnumerable<Type> SafeTypes(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        public void ExecuteCommand(ICommand command) => command.Execute(null);

        public void ExecuteCommand<TArgument>(ICommandWith<TArgument> command, TArgument argument) => command.Execute(argument);

        /// <summary>Each frame update while this view is active and enabled.</summary>
        public UniRx.IObservable<Unit> UpdateAsObservable() =>
            Observable.EveryUpdate().Where(_ => this && isActiveAndEnabled).Select(_ => Unit.Default);

        /// <summary>The view's world position, each frame update while it is active and enabled.</summary>
        public global::IObservable<Vector3> PositionAsObservable => UpdateAsObservable().Select(_ => transform.position);
    }

    /// <summary>A behaviour beside a view that works on the view's model.</summary>
    public abstract class ViewComponent : MonoBehaviour
    {
        private ViewBase view;

        public ViewBase View
        {
            get => view ? view : (view = GetComponent<ViewBase>() ?? GetComponentInParent<ViewBase>());
            set => view = value;
        }

        public virtual void Awake() { }
    }
}
