/*
 * Builds the ViewCell for one buy-position row in code: a Grid with four columns and two rows that
 * shows the bound Symbol, a fixed caption, the bound Quantity passed through the "StringToMoney"
 * converter, and a close button, with a thin line underneath. Colors and the converter are looked
 * up the way StaticResources are: first in parentValues, then in the application resources. The
 * button's command comes from the BindingContext of an element named "Page", found through name
 * scopes. parentValues must be filled before LoadDataTemplate runs, because both lookup helpers
 * loop over it.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using GalraVo.Helpers;


namespace GalraVo.Views.Sliders.Positions
{
	public partial class ClosePositionView : ContentView
	{
		private sealed partial class BuyPositionRowTemplate
		{
			// The template's parents, nearest first, and the view (set by the constructor).
			internal object[] parentValues;
			internal ClosePositionView root;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// Each cell gets its own NameScope, so every row can register "layoutButton"
				// without a name clash. FindReference searches this scope first.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				var layoutButton = new StackLayout();
				((INameScope)nameScope).RegisterName("layoutButton", layoutButton);
				// Sets StyleId to the registered name only when no StyleId is set yet.
				if (layoutButton.StyleId == null)
					layoutButton.StyleId = "layoutButton";

				var grid = new Grid
				{
					RowSpacing = 0,
					HeightRequest = 40,
					ColumnSpacing = 0
				};
				// The star widths are 3:2:2:3. For example, a 300-unit row splits into 90, 60, 60
				// and 90.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
				// The rows are 39 and 1 units, which adds up to the 40-unit HeightRequest. The
				// 1-unit row holds the bottom line.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var symbolLayout = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(symbolLayout, 0);
				Grid.SetRow(symbolLayout, 0);
				var symbolLabel = new Label();
				symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
				// FindStaticResource throws KeyNotFoundException when the key is missing. If the
				// stored value is not a Color, this cast throws.
				symbolLabel.TextColor = (Color)FindStaticResource("ColorPriceUp");
				symbolLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				symbolLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				symbolLayout.Children.Add(symbolLabel);
				// A 0.5-wide box placed at the end of the column's layout draws the vertical
				// divider. The next two columns repeat the same pattern.
				var symbolSeparator = new BoxView { VerticalOptions = LayoutOptions.FillAndExpand };
				symbolSeparator.BackgroundColor = (Color)FindStaticResource("ColorFENNEVOLightGray");
				symbolSeparator.WidthRequest = 0.5;
				symbolSeparator.HorizontalOptions = LayoutOptions.End;
				symbolLayout.Children.Add(symbolSeparator);
				grid.Children.Add(symbolLayout);

				var captionLayout = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(captionLayout, 1);
				Grid.SetRow(captionLayout, 0);
				var captionLabel = new Label();
				// ProvideValue is called with a null service provider, so the extension must not
				// need one. Its result is cast to string.
				captionLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "1121" }).ProvideValue(null);
				captionLabel.TextColor = (Color)FindStaticResource("ColorPriceUp");
				captionLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				captionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				// The right margin is 5 on iOS and 10 on Android. Other platforms get the default
				// Thickness.
				captionLabel.Margin = new OnPlatform<Thickness>
				{
					iOS = new Thickness(0, 0, 5, 0),
					Android = new Thickness(0, 0, 10, 0)
				};
				captionLayout.Children.Add(captionLabel);
				var captionSeparator = new BoxView { VerticalOptions = LayoutOptions.FillAndExpand };
				captionSeparator.BackgroundColor = (Color)FindStaticResource("ColorFENNEVOLightGray");
				captionSeparator.WidthRequest = 0.5;
				captionSeparator.HorizontalOptions = LayoutOptions.End;
				captionLayout.Children.Add(captionSeparator);
				grid.Children.Add(captionLayout);

				var quantityLayout = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(quantityLayout, 2);
				Grid.SetRow(quantityLayout, 0);
				var quantityLabel = new Label();
				quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindStaticResource("StringToMoney")));
				quantityLabel.TextColor = (Color)FindStaticResource("ColorPriceUp");
				quantityLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				quantityLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				quantityLabel.Margin = new OnPlatform<Thickness>
				{
					iOS = new Thickness(0, 0, 5, 0),
					Android = new Thickness(0, 0, 10, 0)
				};
				quantityLayout.Children.Add(quantityLabel);
				var quantitySeparator = new BoxView { VerticalOptions = LayoutOptions.FillAndExpand };
				quantitySeparator.BackgroundColor = (Color)FindStaticResource("ColorFENNEVOLightGray");
				quantitySeparator.WidthRequest = 0.5;
				quantitySeparator.HorizontalOptions = LayoutOptions.End;
				quantityLayout.Children.Add(quantitySeparator);
				grid.Children.Add(quantityLayout);

				Grid.SetColumn(layoutButton, 3);
				Grid.SetRow(layoutButton, 0);
				layoutButton.Spacing = 0;
				layoutButton.Orientation = StackOrientation.Horizontal;
				layoutButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				layoutButton.VerticalOptions = LayoutOptions.FillAndExpand;
				var closeButton = new Button
				{
					CornerRadius = 12,
					HeightRequest = 25,
					WidthRequest = 60
				};
				closeButton.BackgroundColor = (Color)FindStaticResource("ColorPriceDown");
				closeButton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "1122" }).ProvideValue(null);
				closeButton.Padding = new Thickness(2);
				closeButton.TextColor = Color.White;
				// layoutButton inherits the cell's BindingContext, which is the row's item. The
				// command therefore receives that item as its parameter.
				closeButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: layoutButton));
				// The binding source is resolved once, when the cell is built. If no "Page" is
				// found in any scope, FindReference throws and the cell is not created.
				closeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CloseOnePositionCommand", source: FindReference(nameScope, "Page")));
				closeButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
				closeButton.VerticalOptions = LayoutOptions.CenterAndExpand;
				layoutButton.Children.Add(closeButton);
				grid.Children.Add(layoutButton);

				var bottomLine = new BoxView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(0)
				};
				Grid.SetColumn(bottomLine, 0);
				// Spanning all four columns of row 1 stretches the bottom line across the whole
				// row.
				Grid.SetColumnSpan(bottomLine, 4);
				Grid.SetRow(bottomLine, 1);
				bottomLine.BackgroundColor = (Color)FindStaticResource("ColorFENNEVOLightGray");
				bottomLine.HeightRequest = 0.5;
				grid.Children.Add(bottomLine);

				cell.View = grid;
				return cell;
			}

			private object FindStaticResource(string key)
			{
				// parentValues is ordered nearest first, so a key in a closer parent hides the
				// same key further out.
				foreach (var parent in parentValues)
				{
					// Parents that are not VisualElements, or whose Resources is null, are
					// skipped.
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						return value;
				}
				// The application resources are the last place searched. A null
				// Application.Current falls through to the exception.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}

			private object FindReference(INameScope localScope, string name)
			{
				// The cell's own scope holds only "layoutButton" here, so "Page" has to come from
				// a parent's scope.
				var local = localScope.FindByName(name);
				if (local != null)
					return local;
				foreach (var parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						var scope = NameScope.GetNameScope(bindable);
						// A parent without a NameScope yields null here and is skipped.
						var found = scope?.FindByName(name);
						if (found != null)
							return found;
					}
				}
				throw new KeyNotFoundException("Can not find the object referenced by " + name);
			}
		}
	}
}
