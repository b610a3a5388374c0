// Not an Android type: the device's UI thread (Android's main looper). One thread runs posted work in order;
// its SynchronizationContext brings awaits in UI code back to it, so the device's output is ordered.
using System.Collections.Concurrent;

namespace AndroidHost
{
    public static class UiThread
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly object gate = new object();
        static Thread thread;
        static int pending;
        static long posts;

        public static bool IsCurrent => Thread.CurrentThread == thread;

        // An exception the app did not handle on the UI thread (on Android the app would stop).
        public static Exception Crash { get; set; }

        public static void Post(Action action)
        {
            lock (gate)
            {
                if (thread == null)
                {
                    thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                    thread.Start();
                }
            }
            Interlocked.Increment(ref pending);
            Interlocked.Increment(ref posts);
            queue.Add(action);
        }

        // Runs the action on the UI thread and waits for it; exceptions come back to the caller.
        public static void Run(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            var done = new TaskCompletionSource();
            Post(() =>
            {
                try
                {
                    action();
                    done.SetResult();
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            done.Task.GetAwaiter().GetResult();
        }

        // Waits until nothing has been posted for quietMillis and the queue is empty.
        public static void WaitIdle(int quietMillis = 100)
        {
            while (true)
            {
                long before = Interlocked.Read(ref posts);
                Thread.Sleep(quietMillis);
                if (Volatile.Read(ref pending) == 0 && Interlocked.Read(ref posts) == before)
                {
                    return;
                }
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new Context());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    var args = new Android.Runtime.RaiseThrowableEventArgs(e);
                    Android.Runtime.AndroidEnvironment.Raise(args);
                    if (!args.Handled)
                    {
                        Crash ??= e;
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
