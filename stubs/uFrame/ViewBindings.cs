// Stands in for uFrame 1.x's binding helpers (ViewBindings, ViewExtensions) and their dispose-on-destroy hook.
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace uFrame.MVVM
{
    public static class ViewBindings
    {
        /// <summary>Calls changed with the current value now and with each new value; owned by the bindable.</summary>
        public static IDisposable BindProperty<T>(this IBindable bindable, P<T> property, Action<T> changed, bool onlyWhenChanged = true)
        {
            changed(property.Value);
            return property.Subscribe(new ActionObserver<T>(changed)).DisposeWith(bindable);
        }

        /// <summary>Calls executed after each execution of the command; owned by the bindable.</summary>
        public static IDisposable BindCommandExecuted(this IBindable bindable, ICommand command, Action executed) =>
            command.Subscribe(new ActionObserver<Unit>(_ => executed())).DisposeWith(bindable);

        /// <summary>
        /// Keeps one child view per item: create makes it (null skips the item), it goes under
        /// parent, then added; a removed item's view is handed to removed, which disposes of it.
        /// With viewFirst, views already under parent keep the items whose models they hold.
        /// </summary>
        public static IDisposable BindToViewCollection<T>(this ViewBase view, ModelCollection<T> collection,
            Func<ViewModel, ViewBase> create, Action<ViewBase> added, Action<ViewBase> removed, Transform parent, bool viewFirst = false)
        {
            var views = new Dictionary<object, ViewBase>();
            if (viewFirst && parent)
                foreach (var child in parent.GetComponentsInChildren<ViewBase>(true))
                    if (child.ViewModelObject is T item && collection.Contains(item) && !views.ContainsKey(item))
                        views[item] = child;

            void Add(object item)
            {
                if (item == null || views.ContainsKey(item)) return;
                var itemView = create(item as ViewModel);
                if (!itemView) return;
                if (parent && itemView.transform.parent != parent) itemView.transform.SetParent(parent, false);
                views[item] = itemView;
                added?.Invoke(itemView);
            }

            void Remove(object item)
            {
                if (item == null || !views.TryGetValue(item, out var itemView)) return;
                views.Remove(item);
                removed?.Invoke(itemView);
            }

            foreach (var item in collection.ToList()) Add(item);
            System.Collections.ObjectModel.NotifyCollectionChangedEventHandler handler = args =>
            {
                if (args.OldItems != null) foreach (var item in args.OldItems) Remove(item);
                if (args.NewItems != null) foreach (var item in args.NewItems) Add(item);
            };
            collection.CollectionChanged += handler;
            return new Unsubscriber(() => collection.CollectionChanged -= handler).DisposeWith(view);
        }

        /// <summary>Calls added for each item there now and each item added later, removed for each item taken out.</summary>
        public static IDisposable BindCollection<T>(this IBindable bindable, ModelCollection<T> collection, Action<T> added, Action<T> removed)
        {
            foreach (var item in collection.ToList()) added?.Invoke(item);
            System.Collections.ObjectModel.NotifyCollectionChangedEventHandler handler = args =>
            {
                if (args.OldItems != null) foreach (T item in args.OldItems) removed?.Invoke(item);
                if (args.NewItems != null) foreach (T item in args.NewItems) added?.Invoke(item);
            };
            collection.CollectionChanged += handler;
            return new Unsubscriber(() => collection.CollectionChanged -= handler).DisposeWith(bindable);
        }

        public static T DisposeWith<T>(this T disposable, IBindable bindable) where T : IDisposable
        {
            bindable.AddBinding(disposable);
            return disposable;
        }

        /// <summary>Disposed when the game object is destroyed.</summary>
        public static T DisposeWith<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            gameObject.EnsureComponent<DisposeOnDestroy>().Disposables.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed at the property's next change.</summary>
        public static T DisposeWhenChanged<T, TValue>(this T disposable, P<TValue> property, bool onlyWhenChanged = true) where T : IDisposable
        {
            IDisposable watch = null;
            watch = property.Subscribe(new ActionObserver<TValue>(_ =>
            {
                disposable.Dispose();
                watch?.Dispose();
            }));
            return disposable;
        }

        public static T EnsureComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component ? component : gameObject.AddComponent<T>();
        }

        /// <summary>Fires once, when the game object is destroyed.</summary>
        public static global::IObservable<Unit> OnDestroyObservable(this GameObject gameObject) =>
            Observable.Wrap(System.Reactive.Linq.Observable.Create<Unit>(observer =>
            {
                var fire = new Unsubscriber(() =>
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                });
                var list = gameObject.EnsureComponent<DisposeOnDestroy>().Disposables;
                list.Add(fire);
                return () => list.Remove(fire);
            }));
    }

    public static class ViewExtensions
    {
        /// <summary>Puts a made or pooled view object under parent and gives its view the model (binding it anew).</summary>
        public static ViewBase InitializeView(this Transform parent, string name, ViewModel model, GameObject viewObject, string identifier = null)
        {
            var view = viewObject.GetComponent<ViewBase>();
            if (parent) viewObject.transform.SetParent(parent, true);
            if (view) view.ViewModelObject = model;
            return view;
        }
    }

    /// <summary>Disposes what was tied to its game object when that object is destroyed.</summary>
    public sealed class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly List<IDisposable> Disposables = new List<IDisposable>();

        public void OnDestroy()
        {
            var all = Disposables.ToArray();
            Disposables.Clear();
            foreach (var disposable in all) disposable.Dispose();
        }
    }
}
