using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Views.Order
{
    /// <summary>
    /// The quick panel that slides up over the place-order view (PlaceOrderView.SlidePanel). While
    /// the view shows, a modify form inside it (entries named entryPrice and entryQuantity) takes the
    /// focus the modify view model asks for.
    /// </summary>
    public class SlidePanelView : ContentView
    {
        public void RegisterFocusModify()
        {
            UnRegisterFocusModify();
            MessagingCenter.Subscribe<App>(this, StatusEntryFocus.FocusPrice, (sender) => FocusEntry("entryPrice"));
            MessagingCenter.Subscribe<App>(this, StatusEntryFocus.FocusQuantity, (sender) => FocusEntry("entryQuantity"));
        }

        public void UnRegisterFocusModify()
        {
            MessagingCenter.Unsubscribe<App>(this, StatusEntryFocus.FocusPrice);
            MessagingCenter.Unsubscribe<App>(this, StatusEntryFocus.FocusQuantity);
        }

        private void FocusEntry(string name)
        {
            Device.BeginInvokeOnMainThread(() => (Find(this, name) as Entry)?.Focus());
        }

        // x:Name gives an element its StyleId, so the entries are found by it in whatever view holds them.
        private static Element Find(Element element, string name)
        {
            if (element.StyleId == name)
                return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                var found = Find(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
