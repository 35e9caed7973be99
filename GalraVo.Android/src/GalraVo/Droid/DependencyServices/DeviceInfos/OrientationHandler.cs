using Android.Content.PM;
using GalraVo.Core;
using GalraVo.Droid.DependencyServices.DeviceInfos;

[assembly: Xamarin.Forms.Dependency(typeof(OrientationHandler))]

namespace GalraVo.Droid.DependencyServices.DeviceInfos
{
    /// <summary>
    /// Locks the screen of the running activity in landscape (the charts) or portrait (everything else).
    /// </summary>
    public class OrientationHandler : IOrientationHandler
    {
        public void ForceLandscape() => MainActivity.Instance.RequestedOrientation = ScreenOrientation.Landscape;

        public void ForcePortrait() => MainActivity.Instance.RequestedOrientation = ScreenOrientation.Portrait;
    }
}
