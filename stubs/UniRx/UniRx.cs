// Stand-in for UniRx: the members the scripts call, each handed on to System.Reactive. Interval and
// Timer run on game time (GameScheduler, advanced by the frame loop), so every callback runs on a frame.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct Unit
    {
        /// <summary>
        /// UniRx's Unit prints as "()", but this struct overrides nothing, so ToString gives the
        /// type name.
        /// </summary>
        public static readonly Unit Default = default;
    }

    internal static class GameScheduler
    {
        internal static HistoricalScheduler Instance = new HistoricalScheduler();
        internal static void Advance() => Instance.AdvanceTo(DateTimeOffset.MinValue + TimeSpan.FromSeconds(Time.time));
        internal static void Reset() => Instance = new HistoricalScheduler();
    }

    public class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly System.Reactive.Subjects.Subject<T> subject = new System.Reactive.Subjects.Subject<T>();
        public void OnNext(T value) => subject.OnNext(value);
        public void OnError(Exception error) => subject.OnError(error);
        public void OnCompleted() => subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }

    /// <summary>Sends its value on subscribe and on each change.</summary>
    public class BoolReactiveProperty : IObservable<bool>
    {
        readonly System.Reactive.Subjects.BehaviorSubject<bool> subject;
        public BoolReactiveProperty(bool initialValue) => subject = new System.Reactive.Subjects.BehaviorSubject<bool>(initialValue);
        public bool Value
        {
            get => subject.Value;
            set { if (subject.Value != value) subject.OnNext(value); }
        }
        public IDisposable Subscribe(IObserver<bool> observer) => subject.Subscribe(observer);
    }

    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value, ImmediateScheduler.Instance);
        public static IObservable<int> Range(int start, int count) => Rx.Range(start, count, ImmediateScheduler.Instance);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, GameScheduler.Instance);
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, GameScheduler.Instance);
        public static IObservable<T> ToObservable<T>(this T[] source) => Rx.ToObservable(source, ImmediateScheduler.Instance);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) => Rx.Do(source, _ => { }, onCompleted);
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe) =>
            Rx.Defer(() => { onSubscribe(); return source; });
        public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second) => Rx.Merge(first, second);
        public static IObservable<T> TakeUntil<T, U>(this IObservable<T> source, IObservable<U> other) => Rx.TakeUntil(source, other);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, ImmediateScheduler.Instance, value);
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => ObservableExtensions.Subscribe(source, onNext);

        /// <summary>Ends the subscription when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.destroyedHook += () => disposable.Dispose();
            return disposable;
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(o =>
        {
            UnityAction call = () => o.OnNext(Unit.Default);
            button.onClick.AddListener(call);
            return Disposable.Create(() => button.onClick.RemoveListener(call));
        });
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnEnableAsObservable(this Component component) =>
            Rx.Select(Rx.FromEvent(h => component.enabledHook += h, h => component.enabledHook -= h), _ => Unit.Default);

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component component) =>
            Rx.TakeUntil(source, Rx.FromEvent(h => component.disabledHook += h, h => component.disabledHook -= h));
    }
}
