/*
 * Builds the recent-quantity list's row template in code and assigns all three templates when the
 * view is constructed. Each row is a dark-gray stack with a right-aligned white label bound to the
 * item itself and a thin light-gray separator. Tapping a row runs the list's bound command with
 * the item and also raises RecentlyQuantity_OnTapped. Colors are looked up in this view's
 * resources first, then in the application's.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

using Xamarin.Forms.Xaml;
using GalraVo.Models;
using FFImageLoading.Svg.Forms;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOrderView : ContentView
    {

	    public PlaceOrderView ()
	    {
		    // InitializeComponent must run first, so the named list views and Expander exist
		    // before their templates are assigned.
		    InitializeComponent ();
		    RecentlyQuantityListView.ItemTemplate = CreateRecentlyQuantityItemTemplate();
		    // The contract list and the depth levels 2 and 3 are built by the template
		    // builders beside this file.
		    ListStockListView.ItemTemplate = CreateListStockItemTemplate();
		    // The depth-level template gets a reference to this view through root.
		    Expander.ContentTemplate = new DataTemplate(new DepthLevelsTemplate { root = this }.LoadDataTemplate);
	    }

	    private DataTemplate CreateRecentlyQuantityItemTemplate()
	    {
		    return new DataTemplate(() =>
		    {
			    var itemLayout = new StackLayout
			    {
				    Margin = new Thickness(0),
				    Padding = new Thickness(0),
				    BackgroundColor = GetColorResource("ColorFENNEVODarkGray"),
				    Spacing = 0
			    };

			    var tapGesture = new TapGestureRecognizer();
			    // The command is taken from the list view's binding context, because a row's own
			    // context is just the quantity value.
			    tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
				    new Binding("BindingContext.SelectItemRecentQuantityCommand", source: RecentlyQuantityListView));
			    // "." passes the tapped item itself as the command parameter.
			    tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			    tapGesture.Tapped += RecentlyQuantity_OnTapped;
			    itemLayout.GestureRecognizers.Add(tapGesture);

			    var quantityLabel = new Label
			    {
				    Margin = new Thickness(0, 0, 4, 0),
				    HorizontalOptions = LayoutOptions.FillAndExpand,
				    HorizontalTextAlignment = TextAlignment.End,
				    TextColor = Color.White,
				    VerticalOptions = LayoutOptions.FillAndExpand,
				    VerticalTextAlignment = TextAlignment.Center
			    };
			    quantityLabel.SetBinding(Label.TextProperty, new Binding("."));
			    itemLayout.Children.Add(quantityLabel);

			    var separator = new BoxView
			    {
				    BackgroundColor = GetColorResource("ColorFENNEVOLightGray"),
				    CornerRadius = new CornerRadius(0),
				    HeightRequest = 0.5,
				    Color = GetColorResource("ColorFENNEVOLightGray")
			    };
			    itemLayout.Children.Add(separator);

			    return new ViewCell { View = itemLayout };
		    });
	    }

	    private Color GetColorResource(string key)
	    {
		    // Resources can be null when the view defines no local dictionary, and the cast throws
		    // if the stored value is not a Color.
		    if (Resources != null && Resources.TryGetValue(key, out var value))
			    return (Color)value;
		    return (Color)Application.Current.Resources[key];
	    }

    }
}
