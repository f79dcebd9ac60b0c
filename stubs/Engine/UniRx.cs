// Stand-in for UniRx (UniRx, UniRx.Triggers): only the types and operators the game calls, written from
// its callers. Timers, frame waits and coroutines run on the engine stand-in's frames and clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct Tuple<T1, T2>
    {
        public readonly T1 Item1;
        public readonly T2 Item2;

        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    }

    public static class Tuple
    {
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
        {
            return new Tuple<T1, T2>(item1, item2);
        }
    }

    /// <summary>Sends each value to the current subscribers; once finished, later subscribers get only the end.</summary>
    public class Subject<T> : ISubject<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool done;
        Exception error;

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception e)
        {
            if (done) return;
            error = e;
            Finish();
        }

        public void OnCompleted()
        {
            if (!done) Finish();
        }

        void Finish()
        {
            done = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) End(o);
        }

        void End(IObserver<T> o)
        {
            if (error != null) o.OnError(error);
            else o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (done)
            {
                End(observer);
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = Create(() => { });

        /// <summary>Runs the action on the first Dispose only.</summary>
        public static IDisposable Create(Action dispose)
        {
            return new Once { action = dispose };
        }

        class Once : IDisposable
        {
            public Action action;

            public void Dispose()
            {
                var a = action;
                action = null;
                if (a != null) a();
            }
        }
    }

    /// <summary>Disposes everything added, at once; what is added after that is disposed straight away.</summary>
    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public void Add(IDisposable item)
        {
            if (disposed) item.Dispose();
            else items.Add(item);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }
    }

    class AnonymousObserver<T> : IObserver<T>
    {
        public Action<T> next;
        public Action<Exception> error;
        public Action completed;

        public void OnNext(T value) { next(value); }
        public void OnError(Exception e) { error(e); }
        public void OnCompleted() { completed(); }
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        public Func<IObserver<T>, IDisposable> subscribe;

        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    /// <summary>Hidden runner for timers, frame waits, coroutines and tweens; re-created when destroyed.</summary>
    class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        public static MainThreadDispatcher Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }
    }

    public static class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T> { subscribe = subscribe };
        }

        public static IObservable<T> FromEvent<T>(Action<Action<T>> addHandler, Action<Action<T>> removeHandler)
        {
            return FromEvent<Action<T>, T>(h => h, addHandler, removeHandler);
        }

        public static IObservable<TEventArgs> FromEvent<TDelegate, TEventArgs>(Func<Action<TEventArgs>, TDelegate> conversion, Action<TDelegate> addHandler, Action<TDelegate> removeHandler)
        {
            return Create<TEventArgs>(o =>
            {
                var h = conversion(o.OnNext);
                addHandler(h);
                return Disposable.Create(() => removeHandler(h));
            });
        }

        /// <summary>Starts the coroutine on subscribe; emits Unit and completes when it ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Run(coroutine, Unit.Default);
        }

        /// <summary>Emits 0 once after the game-time delay, then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Run(() => Seconds(dueTime), 0L);
        }

        /// <summary>Emits 0 once after the given number of frames, then completes.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount)
        {
            return Run(() => Frames(dueTimeFrameCount), 0L);
        }

        static IEnumerator Seconds(TimeSpan t)
        {
            yield return new WaitForSeconds((float)t.TotalSeconds);
        }

        static IEnumerator Frames(int n)
        {
            for (var i = 0; i < n; i++) yield return null;
        }

        static IObservable<T> Run<T>(Func<IEnumerator> routine, T value)
        {
            return Create<T>(o =>
            {
                var runner = MainThreadDispatcher.Instance;
                var c = runner.StartCoroutine(Emit(routine(), value, o));
                return Disposable.Create(() => { if (runner) runner.StopCoroutine(c); });
            });
        }

        static IEnumerator Emit<T>(IEnumerator routine, T value, IObserver<T> o)
        {
            yield return routine;
            o.OnNext(value);
            o.OnCompleted();
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // A predicate that throws here escapes to whoever called OnNext, unlike UniRx's Where,
            // which catches it and passes it on as OnError.
            return Create<T>(o => source.Subscribe(x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted));
        }

        /// <summary>Passes on the first value, completes and unsubscribes.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                var done = false;
                IDisposable d = null;
                d = source.Subscribe(x =>
                {
                    if (done) return;
                    done = true;
                    o.OnNext(x);
                    o.OnCompleted();
                    if (d != null) d.Dispose();
                }, o.OnError, () => o.OnError(new InvalidOperationException("sequence is empty")));
                if (done) d.Dispose();
                return d;
            });
        }

        /// <summary>Everything already runs on the one main thread, so values pass on at once.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return source;
        }

        /// <summary>Passes a value, then drops values for the given realtime span.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                var open = float.NegativeInfinity;
                return source.Subscribe(x =>
                {
                    var now = Time.realtimeSinceStartup;
                    if (now < open) return;
                    // The window is measured with Time.realtimeSinceStartup, so it ignores
                    // Time.timeScale, unlike UniRx's default scheduler for ThrottleFirst, which
                    // follows scaled time.
                    open = now + (float)dueTime.TotalSeconds;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted);
            });
        }

        /// <summary>Without onError an error is thrown.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
        {
            return source.Subscribe(new AnonymousObserver<T>
            {
                next = onNext,
                error = onError ?? (e => { throw e; }),
                completed = onCompleted ?? (() => { })
            });
        }

        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext)
        {
            return source.Subscribe(x => onNext(x, state));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes when the component's gameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            // Only OnNext disposes here. If the trigger has already fired, a late subscriber gets
            // just OnCompleted and the disposable is never disposed. UniRx instead disposes at
            // once for an object that is already destroyed.
            component.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());
            return disposable;
        }

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.FromEvent<UnityAction, Unit>(h => () => h(Unit.Default), button.onClick.AddListener, button.onClick.RemoveListener);
        }
    }
}

namespace UniRx.Triggers
{
    /// <summary>Hidden trigger added to a gameObject; its OnDestroy raises the observable once.</summary>
    class ObservableDestroyTrigger : MonoBehaviour
    {
        public readonly Subject<Unit> onDestroy = new Subject<Unit>();

        void OnDestroy()
        {
            onDestroy.OnNext(Unit.Default);
            onDestroy.OnCompleted();
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            var trigger = component.GetComponent<ObservableDestroyTrigger>();
            if (!trigger) trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            return trigger.onDestroy;
        }
    }
}
