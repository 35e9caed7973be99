// Stands in for Xamarin.Forms' Android activity: LoadApplication makes the app current and shows its MainPage on the phone.
namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application) => Platform.Load(application);
    }
}
