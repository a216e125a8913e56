// Stand-in for a phone's main thread (part of the platform stand-in): async continuations and the
// host's own work run one at a time from one queue. Pending counts the async void handlers of the
// app that have not finished yet.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace FormsPlatform
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int pending;

        public int Pending => pending;

        public bool IsIdle => queue.Count == 0;

        public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref pending);

        // Runs the next queued action, if one comes within the given time.
        public void RunNext(int millisecondsTimeout)
        {
            Action action;
            if (queue.TryTake(out action, millisecondsTimeout))
            {
                action();
            }
        }
    }
}
