// Stands in for a namespace that the app imports with `using` and takes nothing from; a namespace exists once it holds a type.
// Not a Syncfusion namespace (Views/AccountManagement/PositionsView.AvailableHeaderTemplate.xaml.cs).
namespace Syncfusion.XForms.DataGrid
{
    internal static class NamespaceOnly
    {
    }
}
