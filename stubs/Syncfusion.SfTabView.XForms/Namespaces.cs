// Stands in for a namespace that the app imports with `using` and takes nothing from; a namespace exists once it holds a type.
// An assembly name written as a namespace (Views/Sliders/ModifyOrder/CancelOrderView.OrderItemCell.xaml.cs).
namespace Syncfusion.SfTabView.XForms
{
    internal static class NamespaceOnly
    {
    }
}
