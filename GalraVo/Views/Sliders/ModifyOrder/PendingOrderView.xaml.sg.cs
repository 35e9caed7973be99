/*
 * Builds in code the list cell for one pending buy order. The cell is a five-column grid: symbol,
 * quantity and price labels, then cancel and modify buttons, with a thin separator row under them.
 * LoadDataTemplate assembles the grid, and helpers make each column's horizontal stack, the
 * vertical separators and the rounded buttons. Colors and converters are looked up through the
 * parents in parentValues, nearest first, before falling back to application resources, so
 * parentValues must be set before LoadDataTemplate runs. Margins and visibility that differ per
 * platform come from ByPlatform.
 */
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
	public partial class PendingOrderView : ContentView
	{
		private sealed partial class BuyOrderRowTemplate
		{
			// The template's parents, nearest first, and the view (set by InitializeComponent).
			internal object[] parentValues;
			internal PendingOrderView root;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// Each cell gets its own name scope, so registering "layoutButton" in one cell
				// never clashes with another cell, and FindByName searches this scope first.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				var grid = new Grid
				{
					ColumnSpacing = 0,
					HeightRequest = 40,
					RowSpacing = 0
				};
				// Star widths 5 : 2.4 : 3.6 : 4 : 4 sum to 19, so a 380-wide row splits into 100,
				// 48, 72, 80 and 80.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.6, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
				// 39 + 1 matches the grid's HeightRequest of 40; the one-unit second row holds the
				// bottom separator.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				// Symbol
				var symbolLayout = CreateColumnLayout(0);
				var symbolLabel = new Label
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					TextColor = (Color)FindResource("ColorPriceUp"),
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
				symbolLayout.Children.Add(symbolLabel);
				symbolLayout.Children.Add(CreateVerticalSeparator());
				grid.Children.Add(symbolLayout);

				// Quantity
				var quantityLayout = CreateColumnLayout(1);
				var quantityLabel = new Label
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
					TextColor = (Color)FindResource("ColorPriceUp"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = ByPlatform(new Thickness(0, 0, 10, 0), new Thickness(0, 0, 5, 0))
				};
				quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
				quantityLayout.Children.Add(quantityLabel);
				quantityLayout.Children.Add(CreateVerticalSeparator());
				grid.Children.Add(quantityLayout);

				// Price
				var priceLayout = CreateColumnLayout(2);
				var priceLabel = new Label
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
					TextColor = (Color)FindResource("ColorPriceUp"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = ByPlatform(new Thickness(0, 0, 10, 0), new Thickness(0, 0, 5, 0))
				};
				// Same converter as quantity, but price also passes "2" as the converter
				// parameter.
				priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindResource("StringToMoney"), converterParameter: "2"));
				priceLayout.Children.Add(priceLabel);
				priceLayout.Children.Add(CreateVerticalSeparator());
				grid.Children.Add(priceLayout);

				// Cancel button
				var layoutButton = CreateColumnLayout(3);
				((INameScope)nameScope).RegisterName("layoutButton", layoutButton);
				// The layout is always new at this point, so its StyleId is set to the same name
				// it was registered under.
				if (layoutButton.StyleId == null)
					layoutButton.StyleId = "layoutButton";

				var cancelButton = CreateActionButton("ColorBackgroundCancel", "1194");
				// The command is resolved through the element named "Page", reaching its
				// BindingContext, while the "." parameter hands the command this row's own binding
				// context.
				cancelButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationCancelOrderCommand", source: FindByName(nameScope, "Page")));
				cancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				layoutButton.Children.Add(cancelButton);

				// On Android the separator sits inside an extra stack; on iOS the bare separator
				// below is shown instead. Any other platform gets false from ByPlatform, so
				// neither shows.
				var androidSeparatorLayout = new StackLayout
				{
					IsVisible = ByPlatform(true, false)
				};
				androidSeparatorLayout.Children.Add(CreateVerticalSeparator());
				layoutButton.Children.Add(androidSeparatorLayout);

				var iosSeparator = CreateVerticalSeparator();
				iosSeparator.IsVisible = ByPlatform(false, true);
				layoutButton.Children.Add(iosSeparator);
				grid.Children.Add(layoutButton);

				// Modify button
				var modifyLayout = CreateColumnLayout(4);
				var modifyButton = CreateActionButton("ColorFENNEVOButtonOrangeDisable", "1195");
				modifyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationModifyOrderCommand", source: FindByName(nameScope, "Page")));
				modifyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

				// While the row's ConditionTypeValue equals the empty string, the button's
				// background switches from the disabled-orange resource to the plain orange one.
				var emptyConditionTrigger = new DataTrigger(typeof(Button))
				{
					Binding = new Binding("ConditionTypeValue"),
					Value = ""
				};
				emptyConditionTrigger.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = FindResource("ColorFENNEVOButtonOrange")
				});
				modifyButton.Triggers.Add(emptyConditionTrigger);
				modifyLayout.Children.Add(modifyButton);
				grid.Children.Add(modifyLayout);

				// Bottom separator
				var bottomSeparator = new BoxView
				{
					Margin = new Thickness(0),
					BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
					HeightRequest = 0.5,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Row 1, spanning all five columns, so the line runs under the whole row.
				Grid.SetRow(bottomSeparator, 1);
				Grid.SetColumn(bottomSeparator, 0);
				Grid.SetColumnSpan(bottomSeparator, 5);
				grid.Children.Add(bottomSeparator);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Puts the stack in row 0 at the given column; children line up side by side with no
			/// spacing.
			/// </summary>
			private static StackLayout CreateColumnLayout(int column)
			{
				var layout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(layout, 0);
				Grid.SetColumn(layout, column);
				return layout;
			}

			/// <summary>
			/// End alignment keeps the half-unit line at the right edge of its column's stack,
			/// after the label or button.
			/// </summary>
			private BoxView CreateVerticalSeparator()
			{
				return new BoxView
				{
					BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 0.5
				};
			}

			/// <summary>
			/// Fixed 60 by 25 pill buttons; the text comes from the translation extension called
			/// with no service provider.
			/// </summary>
			private Button CreateActionButton(string backgroundKey, string textKey)
			{
				return new Button
				{
					Padding = new Thickness(3),
					BackgroundColor = (Color)FindResource(backgroundKey),
					CornerRadius = 12,
					HeightRequest = 25,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Text = (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue(null),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 60
				};
			}

			/// <summary>
			/// Returns the first match in a parent's Resources. Otherwise it falls back to the
			/// application dictionary, whose indexer throws if the key is missing. Callers cast the
			/// result, so a resource of the wrong type fails there.
			/// </summary>
			private object FindResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						return value;
				}
				return Application.Current.Resources[key];
			}

			/// <summary>
			/// Checks the cell's scope, then each parent's name scope nearest first, and returns
			/// null when no scope knows the name.
			/// </summary>
			private object FindByName(INameScope cellScope, string name)
			{
				var found = cellScope.FindByName(name);
				if (found != null)
					return found;
				foreach (var parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						found = NameScope.GetNameScope(bindable)?.FindByName(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}

			/// <summary>
			/// Other platforms get default(T): false for the visibility flags and an all-zero
			/// Thickness for the margins.
			/// </summary>
			private static T ByPlatform<T>(T android, T iOS)
			{
				if (Device.RuntimePlatform == Device.Android)
					return android;
				if (Device.RuntimePlatform == Device.iOS)
					return iOS;
				return default(T);
			}
		}
	}
}
