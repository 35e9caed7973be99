using System.Runtime.CompilerServices;
using GalraVo.Utilities;
using IntelliAbb.Xamarin.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    /// <summary>
    /// XamlCompilation compiles the markup ahead of time, so markup errors surface at build time.
    /// </summary>
    [XamlFilePath("Views/Order/ModifyOrder/ModifyOrderPage.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyOrderPage : ContentPage
    {
    }
}
