/*
 * Runs a callback repeatedly on the Xamarin.Forms device timer until Stop clears the Started flag.
 */
using System;
using System.Threading;
using GalraVo.Core;
using ITimer = GalraVo.Core.ITimer;
using Xamarin.Forms;

namespace GalraVo.Infrastructure
{
    public class DeviceTimer : ITimer
    {
        private readonly TimeSpan _timeSpan;
        private readonly Action _callback;

        private static CancellationTokenSource _cancellationTokenSource;

        public bool Started { get; private set; }

        /// <summary>
        /// The interval applies to every tick, so the first callback fires one interval after
        /// Start.
        /// </summary>
        public DeviceTimer(TimeSpan timeSpan, Action callback)
        {
            _timeSpan = timeSpan;
            _callback = callback;

            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Start()
        {
            Started = true;
            _cancellationTokenSource = new CancellationTokenSource();
            // Device.StartTimer repeats while the lambda returns true. After Stop sets Started to
            // false, the next tick skips the callback and returns false, which ends the loop.
            Device.StartTimer(_timeSpan, () =>
            {
                if (!Started) return false;
                _callback.Invoke();
                return true;
            });
            
        }
        public void Stop()
        {
            _cancellationTokenSource.Cancel();
            Started = false;
        }


    }
}
