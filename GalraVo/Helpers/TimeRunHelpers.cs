/*
 * Starts a two-second timer that writes the local time of day, in milliseconds, through
 * ICredentialsService.
 */
using System;
using GalraVo.DependencyServices;
using GalraVo.Infrastructure;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public class TimeRunHelpers
    {

        private static bool _isFirst = false;
        public static void UpdateTimeRun()
        {
            var timer = new GalraVo.Infrastructure.Timer(TimeSpan.FromSeconds(2), () =>
            {
                var now = DateTime.Now;
                // For example, 01:02:03.004 gives 3,600,000 + 120,000 + 3,000 + 4 = 3,723,004.
                var utcNow = now.Hour * 3600 * 1000 + now.Minute * 60 * 1000 + now.Second * 1000 + now.Millisecond;
                // _isFirst is static, so only the first tick after the process starts deletes and
                // re-saves the value; every later tick, including ticks from timers made by later
                // calls, updates it.
                if (!_isFirst)
                {
                    _isFirst = true;
                    DependencyService.Get<ICredentialsService>().DeleteStatusApp();
                    DependencyService.Get<ICredentialsService>().SaveStatusApp(utcNow.ToString());
                    
                    return;
                }

                DependencyService.Get<ICredentialsService>().UpDateStatusApp(utcNow.ToString());
            });

            if (!timer.Started)
            {
                timer.Start();
            }
        }
    }
}
