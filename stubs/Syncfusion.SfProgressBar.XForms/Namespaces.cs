// Stands in for the namespace Syncfusion.XForms.ProgressBar, which Views/Info/StockDetailView.xaml declares (xmlns progressBar) and never uses.
namespace Syncfusion.XForms.ProgressBar
{
    internal static class NamespaceOnly
    {
    }
}
