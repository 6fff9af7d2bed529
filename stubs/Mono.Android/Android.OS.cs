// Stand-in for Mono.Android's Android.OS: bundles, the build version, and the main thread's looper,
// whose queue runs posted work on the thread that calls Loop (with a SynchronizationContext, so an
// await on that thread comes back to it, as on a phone).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public class PersistableBundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        Q = 29,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } = BuildVersionCodes.Q;
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; private set; }

        /// <summary>Work posted is run in order; Idle runs each time the queue has run dry.</summary>
        public event Action Idle;

        public static void PrepareMainLooper()
        {
            MainLooper = new Looper { Thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        public static Looper MyLooper()
        {
            return MainLooper != null && MainLooper.Thread == Thread.CurrentThread ? MainLooper : null;
        }

        /// <summary>Runs the main looper's queue on this thread until Quit.</summary>
        public static void Loop()
        {
            Looper looper = MainLooper;
            while (!looper.queue.IsCompleted)
            {
                try
                {
                    if (!looper.queue.TryTake(out Action action))
                    {
                        looper.Idle?.Invoke();
                        if (!looper.queue.TryTake(out action, Timeout.Infinite))
                        {
                            break;
                        }
                    }
                    action();
                }
                catch (Exception e) when (Android.Runtime.AndroidEnvironment.RaiseUnhandled(e))
                {
                }
            }
        }

        internal void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The looper has quit; as on a phone, work posted to it is dropped.
            }
        }

        public void Quit()
        {
            queue.CompleteAdding();
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            looper.Post(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
