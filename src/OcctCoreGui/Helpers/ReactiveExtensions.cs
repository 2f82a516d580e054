using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;

namespace OcctCoreGui.Helpers;

public static class ReactiveExtensions
{
    /// <summary>
    ///     Creates an observable that emits the first item and then ignores subsequent items for the given <paramref name="delay" /> time.
    /// </summary>
    /// <typeparam name="T">Defines the type to emit.</typeparam>
    /// <param name="source">The items that identifies when to start each duration window.</param>
    /// <param name="delay">
    ///     Defines the timeout to ignore subsequent items.
    /// </param>
    /// <param name="timeSource">
    ///     (Optional) An instance of Rx.NET's <see cref="IScheduler" /> used to determine the time for throttling. By default, uses <see cref="Scheduler.Default" />.
    /// </param>
    /// <returns>An observable sequence that emits the first item and then ignores subsequent items for the given <paramref name="delay" /> time.</returns>
    public static IObservable<T> ThrottleFirst<T>(
        this IObservable<T> source,
        TimeSpan delay,
        IScheduler timeSource = null) =>
        new ThrottleFirstObservable<T>(source, delay, timeSource ?? Scheduler.Default);

    private sealed class ThrottleFirstObservable<T> : IObservable<T>
    {
        private readonly IObservable<T> source;
        private readonly IScheduler timeSource;
        private readonly TimeSpan timespan;

        internal ThrottleFirstObservable(IObservable<T> source, TimeSpan timespan, IScheduler timeSource)
        {
            this.source = source;
            this.timeSource = timeSource;
            this.timespan = timespan;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var handler = new ThrottleFirstObserver<T>(observer, timespan, timeSource);
            // Cancelling this token ends the source subscription, so disposing the returned
            // handler unsubscribes.
            source.Subscribe(handler, handler.DisposeCancel.Token);
            return handler;
        }
    }

    private sealed class ThrottleFirstObserver<T> : IDisposable, IObserver<T>
    {
        private readonly IObserver<T> downstream;
        /// <summary>
        /// MinValue lets the very first item always pass.
        /// </summary>
        private DateTimeOffset nextItemTime = DateTimeOffset.MinValue;
        private readonly TimeSpan delay;
        private readonly IScheduler timeSource;

        internal CancellationTokenSource DisposeCancel { get; } = new();

        internal
            ThrottleFirstObserver(IObserver<T> downStream, TimeSpan delay, IScheduler timeSource) =>
            (downstream, this.timeSource, this.delay) =
            (downStream, timeSource, delay);

        public void Dispose() => DisposeCancel.Cancel();
        /// <summary>
        /// Completion and errors pass straight through, with no throttling.
        /// </summary>
        public void OnCompleted() => downstream.OnCompleted();
        public void OnError(Exception error) => downstream.OnError(error);

        public void OnNext(T value)
        {
            var now = timeSource.Now;
            // For example, with a 500 ms delay and an item at t=0, items at 200 ms are dropped and
            // never replayed, while an item at exactly 500 ms passes.
            if (now >= nextItemTime)
            {
                // The window starts from the emitted item only. Dropped items do not extend it.
                nextItemTime = now.Add(delay);
                downstream.OnNext(value);
            }
        }
    }
}
