using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Prism;
using Prism.Ioc;
using GalraVo.Droid.DependencyServices.Credentials;
using GalraVo.Droid.DependencyServices.DeviceInfos;
using GalraVo.Droid.DependencyServices.Misc;
using GalraVo.DependencyServices;
using Rg.Plugins.Popup.Services;
using GalraVo.Droid.DependencyServices.OSApp;
using Xamarin.Forms;

using GalraVo.Droid.Providers.Databases;

namespace GalraVo.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register(typeof(ICredentialsService), typeof(CredentialsService));
        }
    }
}
