// Stands in for the phone's UI thread (Android's main looper): a queue of actions and timers that
// runs on whichever thread pumps it (DeviceHost.Pump / RunUntil). That thread is the "main thread".
using System;
using System.Collections.Generic;
using System.Threading;

namespace DeviceStandIn
{
    public static class MainThread
    {
        static readonly object gate = new object();
        static readonly Queue<Action> actions = new Queue<Action>();
        static readonly List<(DateTime Due, Action Action)> timers = new List<(DateTime, Action)>();
        static readonly SynchronizationContext context = new MainSynchronizationContext();
        static volatile int mainThreadId = -1;

        /// <summary>Called after each action that ran on the main thread (page lifecycle, printing).</summary>
        internal static Action AfterEachAction;

        /// <summary>Unhandled exceptions of main-thread actions (on a phone: a crash).</summary>
        internal static Action<Exception> OnError;

        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        public static void BeginInvoke(Action action)
        {
            lock (gate)
            {
                actions.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the action on the main thread after the delay.</summary>
        public static void Post(TimeSpan delay, Action action)
        {
            lock (gate)
            {
                timers.Add((DateTime.UtcNow + delay, action));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Drops what the previous app left queued.</summary>
        internal static void Clear()
        {
            lock (gate)
            {
                actions.Clear();
                timers.Clear();
            }
        }

        /// <summary>
        /// Makes the calling thread the main thread and runs body there, with the main-thread
        /// synchronization context (so awaits inside it come back to the queue).
        /// </summary>
        internal static T RunAsMain<T>(Func<T> body)
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                return body();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Runs queued actions and due timers on the calling thread until condition holds (checked
        /// between actions) or the timeout passes. Returns whether the condition held.
        /// </summary>
        internal static bool Pump(Func<bool> condition, TimeSpan timeout)
        {
            return RunAsMain(() =>
            {
                var deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
                // What changed on the main thread outside the queue (a test, a command) counts too.
                Run(() => AfterEachAction?.Invoke());
                while (true)
                {
                    if (condition())
                        return true;
                    if (DateTime.UtcNow >= deadline)
                        return false;
                    Action next = null;
                    lock (gate)
                    {
                        var now = DateTime.UtcNow;
                        int due = timers.FindIndex(t => t.Due <= now);
                        if (actions.Count > 0)
                            next = actions.Dequeue();
                        else if (due >= 0)
                        {
                            next = timers[due].Action;
                            timers.RemoveAt(due);
                        }
                        else
                        {
                            var wake = deadline;
                            foreach (var t in timers)
                                if (t.Due < wake)
                                    wake = t.Due;
                            var wait = wake - now;
                            Monitor.Wait(gate, wait > TimeSpan.FromMilliseconds(200) ? TimeSpan.FromMilliseconds(200) : wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
                            continue;
                        }
                    }
                    Run(next);
                    Run(() => AfterEachAction?.Invoke());
                }
            });
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                OnError?.Invoke(e);
            }
        }

        class MainSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    BeginInvoke(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                    if (error != null)
                        throw error;
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
