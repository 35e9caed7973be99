/*
 * Wraps System.Timers.Timer to call a callback on every interval. Start and Stop attach and detach
 * the Elapsed handler together with enabling and disabling the timer. Started mirrors the timer's
 * Enabled flag.
 */
using GalraVo.Core;
using System;
using System.Timers;

namespace GalraVo.Infrastructure
{
    public class Timer : ITimer
    {
        private readonly Action _callback;
        private System.Timers.Timer _timer;


        public bool Started => _timer.Enabled;

        public Timer(TimeSpan timeSpan, Action callback)
        {
            _callback = callback;
            // System.Timers.Timer takes milliseconds and rejects an interval of zero or less with
            // an ArgumentException, so a zero TimeSpan fails here.
            _timer = new System.Timers.Timer(timeSpan.TotalMilliseconds);
        }

        public void Start()
        {
            if (_timer != null)
            {
                // Subscribing only while the timer is disabled keeps a repeated Start from
                // attaching the handler twice, which would run the callback twice per tick.
                if (!_timer.Enabled)
                {
                    _timer.Elapsed += EventHandlerWorker;
                    _timer.Start();
                }
            }
            else
            {
                throw new NullReferenceException("Timer not initialized. You should call initTimer function first!");
            }
        }

        public void Stop()
        {
            if (_timer != null)
            {
                if (_timer.Enabled)
                {
                    _timer.Stop();
                    _timer.Elapsed -= EventHandlerWorker;
                }
            }
            else
            {
                throw new NullReferenceException("Timer not initialized. You should call initTimer function first!");
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private void EventHandlerWorker(Object sender, ElapsedEventArgs args)
        {
            try
            {
                _callback.Invoke();
            }
            catch (Exception)
            {
                throw;
            }

        }


    }
}
