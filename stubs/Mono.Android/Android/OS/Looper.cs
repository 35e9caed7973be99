// Stands in for Android's main Looper: the phone's one UI thread, running posted work in order.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _pending;

        private Looper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static Looper MainLooper { get; private set; }

        /// <summary>Raised on the main thread each time the queue runs empty (Android's IdleHandler).</summary>
        public event Action Idle;

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>True while work is queued or running.</summary>
        public bool IsBusy => Volatile.Read(ref _pending) > 0;

        public static Looper PrepareMainLooper()
        {
            MainLooper?._queue.CompleteAdding();
            return MainLooper = new Looper();
        }

        public void Post(Action action)
        {
            if (_queue.IsAddingCompleted)
                return;
            Interlocked.Increment(ref _pending);
            try { _queue.Add(action); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref _pending); }
        }

        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task;
        }

        public void Quit() => _queue.CompleteAdding();

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception ex) { Console.Error.WriteLine("main thread: " + ex); }
                if (Interlocked.Decrement(ref _pending) == 0)
                {
                    try { Idle?.Invoke(); }
                    catch (Exception ex) { Console.Error.WriteLine("main thread: " + ex); }
                }
            }
        }

        private sealed class LooperContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperContext(Looper looper) => _looper = looper;

            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread) d(state);
                else _looper.InvokeAsync(() => { d(state); return 0; }).Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
