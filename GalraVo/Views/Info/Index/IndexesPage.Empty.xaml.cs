using GalraVo.I18N.Reports;
using GalraVo.Services.FutureDataServices;
using GalraVo.ViewModels;
using System;
using System.Dynamic;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexesPage : ContentPage
    {
    }
}
