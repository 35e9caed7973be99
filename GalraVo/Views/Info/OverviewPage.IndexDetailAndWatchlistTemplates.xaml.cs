/*
 * Builds two view trees in code for OverviewPage and returns each as object: a tappable row
 * showing a gray right-arrow that invokes the bound IndexDetailCommand, and a fixed-height list
 * bound to CategoryList. Each method gives its root StackLayout a fresh name scope, and the list
 * takes its row layout from CreateCodeListItemTemplate.
 */
using GalraVo.ViewModels;
using FFImageLoading.Svg.Forms;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{ 
	public partial class OverviewPage : ContentPage
	{
		private object LoadIndexDetailTemplate()
		{
			var layout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				MinimumWidthRequest = 80d,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// A separate name scope keeps names registered inside this tree apart from the page's
			// own names.
			NameScope.SetNameScope(layout, new NameScope());

			var tapGesture = new TapGestureRecognizer();
			// The path resolves against whatever BindingContext the layout inherits where it is
			// placed, so that context must expose IndexDetailCommand.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("IndexDetailCommand"));
			layout.GestureRecognizers.Add(tapGesture);

			var arrowImage = new SvgCachedImage
			{
				HeightRequest = 20d,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 20d
			};
			arrowImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty,
				new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_arrow_right_gray.svg"));
			layout.Children.Add(arrowImage);

			return layout;
		}

		private object LoadWatchlistTemplate()
		{
			var layout = new StackLayout
			{
				Padding = new Thickness(0d),
				Margin = new Thickness(0d),
				Spacing = 0d,
				BackgroundColor = Color.Transparent
			};
			var nameScope = new NameScope();
			NameScope.SetNameScope(layout, nameScope);

			// This caching strategy reuses row cells, so row content must come from bindings.
			var listViewWatchlist = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
			{
				Margin = new Thickness(0d),
				SelectionMode = ListViewSelectionMode.None,
				SeparatorVisibility = SeparatorVisibility.None,
				HeightRequest = 120d,
				VerticalScrollBarVisibility = ScrollBarVisibility.Never
			};
			((INameScope)nameScope).RegisterName("ListViewWatchlist", listViewWatchlist);
			// Keeps any StyleId already set; otherwise it uses the name registered in the scope.
			if (listViewWatchlist.StyleId == null)
			{
				listViewWatchlist.StyleId = "ListViewWatchlist";
			}
			listViewWatchlist.SetBinding(ListView.ItemsSourceProperty, new Binding("CategoryList"));
			listViewWatchlist.ItemTemplate = CreateCodeListItemTemplate();

			layout.Children.Add(listViewWatchlist);
			return layout;
		}
	}
}
