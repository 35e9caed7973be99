using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using GalraVo.services;
using GalraVo.services.custommethod;
using GalraVo.models;
using GalraVo.ViewModels;
using IntelliAbb.Xamarin.Controls;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemplateOrderView : ContentView
    {
    }
}
