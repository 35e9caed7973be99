// Stands in for namespaces that the app imports with `using` and takes nothing from; a namespace exists once it holds a type.
namespace Syncfusion.ListView.XForms.Control
{
    internal static class NamespaceOnly
    {
    }
}

// An assembly name written as a namespace (Views/Info/OverviewPage.MoneyBarTemplate.xaml.cs).
namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceOnly
    {
    }
}

namespace Syncfusion.Data.Extensions.ComponentModel
{
    internal static class NamespaceOnly
    {
    }
}

// No licence is registered or checked (Views/Order/TemplateOrderView.OrderTemplateItem.xaml.cs only imports the namespace).
namespace Syncfusion.Licensing
{
    internal static class NamespaceOnly
    {
    }
}
