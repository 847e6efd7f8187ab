// Stands in for uFrame 1.x observable properties: P<T>, ModelCollection<T> and the one-argument collection handler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace System.Collections.ObjectModel
{
    /// <summary>The one-argument handler uFrame's collections raise (the BCL's takes a sender too).</summary>
    public delegate void NotifyCollectionChangedEventHandler(NotifyCollectionChangedEventArgs args);
}

namespace uFrame.MVVM
{
    /// <summary>A view-model member whose changes can be followed without knowing its type.</summary>
    public interface IObservableProperty
    {
        string PropertyName { get; }
        ViewModel Owner { get; }
        IDisposable SubscribeChanged(Action changed);
    }

    /// <summary>
    /// A view-model property: holds a value, tells subscribers when it changes and remembers the
    /// value before the last change in LastValue (null until the first change).
    /// </summary>
    public class P<T> : IObservableProperty, global::IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private T value;

        public P() { }

        public P(ViewModel owner, string propertyName)
        {
            Owner = owner;
            PropertyName = propertyName;
        }

        public ViewModel Owner { get; private set; }
        public string PropertyName { get; private set; }

        /// <summary>The value before the last change, or what ResetValue stored; boxed, null before either.</summary>
        public object LastValue { get; set; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                LastValue = this.value;
                this.value = value;
                foreach (var observer in observers.ToArray()) observer.OnNext(value);
            }
        }

        /// <summary>Sets a new base value: Value and LastValue both become it, so ResetToLastValue comes back here.</summary>
        public void ResetValue(T newValue)
        {
            Value = newValue;
            LastValue = newValue;
        }

        /// <summary>Returns Value to LastValue and keeps LastValue as it is.</summary>
        public void ResetToLastValue()
        {
            if (LastValue is T last) ResetValue(last);
        }

        /// <summary>Makes this property follow compute(): set now and again whenever a dependent changes.</summary>
        public IDisposable ToComputed(Func<T> compute, params IObservableProperty[] dependents)
        {
            Value = compute();
            var subscriptions = new UniRx.CompositeDisposable();
            foreach (var dependent in dependents)
                subscriptions.Add(dependent.SubscribeChanged(() => Value = compute()));
            return subscriptions;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Unsubscriber(() => observers.Remove(observer));
        }

        public IDisposable SubscribeChanged(Action changed) => Subscribe(new ActionObserver<T>(_ => changed()));

        /// <summary>As an observer (a stream subscribed into it), each value received becomes Value.</summary>
        void IObserver<T>.OnNext(T next) => Value = next;
        void IObserver<T>.OnError(Exception error) { }
        void IObserver<T>.OnCompleted() { }

        public override string ToString() => value?.ToString() ?? "";
    }

    internal sealed class Unsubscriber : IDisposable
    {
        private Action action;
        public Unsubscriber(Action action) { this.action = action; }
        public void Dispose()
        {
            action?.Invoke();
            action = null;
        }
    }

    internal sealed class ActionObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) { }
        public void OnCompleted() { }
    }

    /// <summary>A plain list of view models that raises the one-argument CollectionChanged on each change.</summary>
    public class ModelCollection<T> : Collection<T>, IObservableProperty
    {
        public ModelCollection() { }

        public ModelCollection(ViewModel owner, string propertyName)
        {
            Owner = owner;
            PropertyName = propertyName;
        }

        public ViewModel Owner { get; private set; }
        public string PropertyName { get; private set; }

        public event System.Collections.ObjectModel.NotifyCollectionChangedEventHandler CollectionChanged;

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
        }

        protected override void ClearItems()
        {
            var old = new List<T>(this);
            base.ClearItems();
            // As uFrame's (an ObservableCollection), Clear raises even when empty and a removal
            // carries no NewItems (null); the items cleared go in OldItems, which the bindings
            // read to drop their views.
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, (IList)old));
        }

        private void Raise(NotifyCollectionChangedEventArgs args) => CollectionChanged?.Invoke(args);

        public IDisposable SubscribeChanged(Action changed)
        {
            System.Collections.ObjectModel.NotifyCollectionChangedEventHandler handler = _ => changed();
            CollectionChanged += handler;
            return new Unsubscriber(() => CollectionChanged -= handler);
        }
    }
}
