using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace GalraVo.Droid
{
    [Activity(Label = "GalraVo", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>The running activity, for the services that act on its screen (orientation, keyboard, starting other apps).</summary>
        internal static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Instance = this;
            Forms.Init(this, bundle);
            LoadApplication(new App(new AndroidInitializer()));
        }
    }
}
