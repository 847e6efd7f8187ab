// Stands in for UniRx: a thin UniRx-named layer over System.Reactive, timed on the engine's game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public interface IObservable<out T> : System.IObservable<T> { }

    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    /// <summary>What Subscribe hands back: the subscription, disposable once.</summary>
    public sealed class SingleAssignmentDisposable : ICancelable
    {
        private IDisposable current;
        public bool IsDisposed { get; private set; }

        public IDisposable Disposable
        {
            get => current;
            set
            {
                if (current != null) throw new InvalidOperationException("Disposable is already set");
                current = value;
                if (IsDisposed) value?.Dispose();
            }
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            current?.Dispose();
        }
    }

    /// <summary>
    /// No lock guards the list, unlike UniRx's CompositeDisposable, which locks around each change
    /// so it can be used from several threads.
    /// </summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }
        public int Count => items.Count;
        public bool IsReadOnly => false;

        /// <summary>
        /// A null item is accepted here, and Remove takes one too; UniRx throws
        /// ArgumentNullException for a null item in both.
        /// </summary>
        public void Add(IDisposable item)
        {
            if (IsDisposed) item.Dispose();
            else items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        /// <summary>Disposes and drops every item; the composite stays usable.</summary>
        public void Clear()
        {
            var old = items.ToArray();
            items.Clear();
            foreach (var d in old) d.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) => items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    /// <summary>
    /// A scheduler on the frame loop's clock (scaled or unscaled game time), never a thread-pool
    /// timer. Due work runs when the engine reports a finished frame update; an exception is logged,
    /// as Unity logs one thrown on its main thread.
    /// </summary>
    public sealed class GameTimeScheduler : IScheduler
    {
        private static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private readonly Func<float> clock;
        private readonly List<Item> queue = new List<Item>();
        private long order;

        internal GameTimeScheduler(Func<float> clock)
        {
            this.clock = clock;
            UnityEngine.EngineHost.FrameUpdated += Pump;
            UnityEngine.EngineHost.ResetDone += queue.Clear;
        }

        public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(clock());

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item
            {
                Due = clock() + Math.Max(0, dueTime.TotalSeconds),
                Order = order++,
                Run = () => action(this, state),
            };
            queue.Add(item);
            return item;
        }

        /// <summary>Runs, in due order, all work due by now, including work scheduled meanwhile.</summary>
        private void Pump()
        {
            double now = clock();
            while (true)
            {
                Item next = null;
                foreach (var item in queue)
                    if (item.Due <= now && (next == null || item.Due < next.Due || (item.Due == next.Due && item.Order < next.Order)))
                        next = item;
                if (next == null) return;
                queue.Remove(next);
                if (next.Cancelled) continue;
                try { next.Inner = next.Run(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        private sealed class Item : IDisposable
        {
            public double Due;
            public long Order;
            public Func<IDisposable> Run;
            public IDisposable Inner;
            public bool Cancelled;

            public void Dispose()
            {
                Cancelled = true;
                Inner?.Dispose();
            }
        }
    }

    public static class Scheduler
    {
        /// <summary>The default of Timer, Interval, Delay and Sample: scaled game time.</summary>
        public static readonly IScheduler MainThread = new GameTimeScheduler(() => UnityEngine.Time.time);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new GameTimeScheduler(() => UnityEngine.Time.unscaledTime);
    }

    public static class Observable
    {
        private sealed class Wrapped<T> : global::IObservable<T>
        {
            private readonly System.IObservable<T> source;
            public Wrapped(System.IObservable<T> source) { this.source = source; }
            public IDisposable Subscribe(System.IObserver<T> observer) => source.Subscribe(observer);
        }

        internal static global::IObservable<T> Wrap<T>(System.IObservable<T> source) =>
            source as global::IObservable<T> ?? new Wrapped<T>(source);

        private static global::IObservable<long> Every(bool fixedUpdate) =>
            Wrap(Rx.Create<long>(observer =>
            {
                long frame = 0;
                Action tick = () => observer.OnNext(frame++), stop = null;
                if (fixedUpdate) UnityEngine.EngineHost.FixedUpdated += tick;
                else UnityEngine.EngineHost.FrameUpdated += tick;
                // EngineHost.Reset ends every frame subscription, as a new player process would.
                stop = () =>
                {
                    if (fixedUpdate) UnityEngine.EngineHost.FixedUpdated -= tick;
                    else UnityEngine.EngineHost.FrameUpdated -= tick;
                    UnityEngine.EngineHost.ResetDone -= stop;
                };
                UnityEngine.EngineHost.ResetDone += stop;
                return stop;
            }));

        public static global::IObservable<long> EveryUpdate() => Every(false);
        public static global::IObservable<long> EveryFixedUpdate() => Every(true);

        public static global::IObservable<long> Timer(TimeSpan dueTime) => Timer(dueTime, Scheduler.MainThread);
        public static global::IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Wrap(Rx.Timer(dueTime, scheduler));
        public static global::IObservable<long> Interval(TimeSpan period) => Interval(period, Scheduler.MainThread);
        public static global::IObservable<long> Interval(TimeSpan period, IScheduler scheduler) => Wrap(Rx.Interval(period, scheduler));

        public static global::IObservable<T> Where<T>(this System.IObservable<T> source, Func<T, bool> predicate) => Wrap(Rx.Where(source, predicate));
        public static global::IObservable<R> Select<T, R>(this System.IObservable<T> source, Func<T, R> selector) => Wrap(Rx.Select(source, selector));
        public static global::IObservable<T> Delay<T>(this System.IObservable<T> source, TimeSpan dueTime) => Delay(source, dueTime, Scheduler.MainThread);
        public static global::IObservable<T> Delay<T>(this System.IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) => Wrap(Rx.Delay(source, dueTime, scheduler));
        public static global::IObservable<T> Sample<T>(this System.IObservable<T> source, TimeSpan interval) => Wrap(Rx.Sample(source, interval, Scheduler.MainThread));
    }
}

namespace UniRx.Diagnostics
{
    /// <summary>
    /// This only keeps the namespace present; UniRx's own Diagnostics namespace holds its logging
    /// types, and none of them exist here.
    /// </summary>
    internal static class Placeholder { }
}

/// <summary>
/// UniRx.IObservable under the plain name: files importing both System and UniRx see this one,
/// since global-namespace types come before imported ones.
/// </summary>
public interface IObservable<out T> : UniRx.IObservable<T> { }

/// <summary>
/// UniRx's Subscribe(Action), declared in the global namespace so that it is found before
/// System.Reactive's (namespace System) in files importing both. The result is a
/// UniRx.SingleAssignmentDisposable, as callers cast it.
/// </summary>
public static class UniRxSubscribeExtensions
{
    public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext) =>
        Subscribe(source, onNext, e => throw e, () => { });

    public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
        Subscribe(source, onNext, onError, () => { });

    public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext, Action onCompleted) =>
        Subscribe(source, onNext, e => throw e, onCompleted);

    public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
    {
        var subscription = new UniRx.SingleAssignmentDisposable();
        subscription.Disposable = System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
        return subscription;
    }
}
