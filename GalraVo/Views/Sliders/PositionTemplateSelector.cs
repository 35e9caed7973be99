using System.Collections.Concurrent;
using System.Reflection;
using Xamarin.Forms;

namespace GalraVo.Views.Sliders
{
    /// <summary>
    /// Picks the buy or the sell row template by the item's <c>IsBuy</c>: positions to close
    /// (<c>PositionExtend</c>), open positions (<c>PositionsDto</c>) and pending orders
    /// (<c>PendingOrderExtend</c>) all carry one. An item without it gets the sell template.
    /// </summary>
    public class PositionTemplateSelector : DataTemplateSelector
    {
        private static readonly ConcurrentDictionary<System.Type, PropertyInfo> IsBuyProperties =
            new ConcurrentDictionary<System.Type, PropertyInfo>();

        public DataTemplate BuyTemplate { get; set; }

        public DataTemplate SellTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return IsBuy(item) ? BuyTemplate : SellTemplate;
        }

        public static bool IsBuy(object item)
        {
            if (item == null)
                return false;
            var property = IsBuyProperties.GetOrAdd(item.GetType(), type => type.GetProperty("IsBuy", typeof(bool)));
            return property != null && (bool)property.GetValue(item);
        }
    }
}
