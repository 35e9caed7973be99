/*
 * Builds the close-position popup's layout in code rather than from XAML. It has a green header
 * with a translated title and a close tap bound to BackCommand, a five-column header row, and an
 * SfListView of positions whose rows come from a selector over the sell and buy templates. Below
 * the list are a password row and a send-order button. Lookups check the page's resources before
 * the application's.
 */
using System;
using System.Runtime.CompilerServices;
using GalraVo.Controls;
using GalraVo.Helpers;
using GalraVo.Views.Login;
using GalraVo.Views.Sliders;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace GalraVo.Views.AccountManagement {
	public partial class ClosePositionPage : PopupPage {
		// The named elements of the layout (no .xaml generates them: the layout is built below).
		private SfListView Page;
		private Label textPw;
		private CustomEntry entryPassword;

		/// <summary>
		/// The label style has no key, so it applies to every Label on the page. The password frame
		/// copies textPw's visibility, so both follow IsVisiblePassword together.
		/// </summary>
		private void InitializeComponent() {
			var resources = new ResourceDictionary();
			Resources = resources;

			var labelStyle = new Style(typeof(Label));
			labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("FontFamilyRegular") });
			labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = PlatformValue(13d, Device.GetNamedSize(NamedSize.Small, typeof(Label))) });
			resources.Add(labelStyle);

			// A sell row (GenerateCellCloseRequest) and a buy row (LoadPositionTemplate) of the
			// orders that close the positions.
			var sellTemplate = new DataTemplate(GenerateCellCloseRequest);
			resources.Add("sellTemplate", sellTemplate);

			var buyTemplate = new DataTemplate(LoadPositionTemplate);
			resources.Add("buyTemplate", buyTemplate);

			var positionTemplateSelector = new PositionTemplateSelector {
				BuyTemplate = buyTemplate,
				SellTemplate = sellTemplate
			};
			resources.Add("positionTemplateSelector", positionTemplateSelector);

			BackgroundClicked += PopupPage_BackgroundClicked;

			var rootLayout = new StackLayout {
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = PlatformValue(new Thickness(20, 0, 20, 0), new Thickness(15, 0, 15, 0))
			};

			var headerGrid = new Grid {
				BackgroundColor = (Color)StaticResource("ColorNavBarGreen"),
				HeightRequest = PlatformValue(52d, 52d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }
				}
			};

			var titleLabel = new Label {
				FontFamily = (string)StaticResource("FontHelvBold"),
				FontSize = 17,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("1182"),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(titleLabel, 0);
			Grid.SetColumnSpan(titleLabel, 2);
			headerGrid.Children.Add(titleLabel);

			var closeLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(closeLayout, 1);
			var closeTap = new TapGestureRecognizer();
			closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
			closeLayout.GestureRecognizers.Add(closeTap);
			var closeIcon = new SvgCachedImage {
				HeightRequest = 15,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_button_close_transparent.svg"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 15,
				Margin = PlatformValue(new Thickness(0, 10, 15, 10), new Thickness(0, 0, 15, 0))
			};
			closeLayout.Children.Add(closeIcon);
			headerGrid.Children.Add(closeLayout);
			rootLayout.Children.Add(headerGrid);

			var bodyGrid = new Grid {
				HeightRequest = 250,
				RowSpacing = 0,
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(30) },
					new RowDefinition { Height = new GridLength(4, GridUnitType.Star) },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(5) }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
				}
			};

			var columnHeaderLayout = new StackLayout { Spacing = 0 };
			Grid.SetRow(columnHeaderLayout, 0);
			Grid.SetColumn(columnHeaderLayout, 0);
			Grid.SetColumnSpan(columnHeaderLayout, 3);
			var columnHeaderGrid = new Grid {
				Margin = new Thickness(0),
				BackgroundColor = (Color)StaticResource("ColorFENNEVOHeaderLightGray"),
				ColumnSpacing = 0,
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
				}
			};
			columnHeaderGrid.Children.Add(CreateColumnHeader(0, "1089", true));
			columnHeaderGrid.Children.Add(CreateColumnHeader(1, "1139", true));
			columnHeaderGrid.Children.Add(CreateColumnHeader(2, "1156", true));
			columnHeaderGrid.Children.Add(CreateColumnHeader(3, "1106", true));
			columnHeaderGrid.Children.Add(CreateColumnHeader(4, "1100", false));
			columnHeaderLayout.Children.Add(columnHeaderGrid);
			bodyGrid.Children.Add(columnHeaderLayout);

			Page = new SfListView {
				Margin = new Thickness(0),
				ItemSize = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SelectionBackgroundColor = Color.Transparent,
				ItemTemplate = positionTemplateSelector,
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsScrollBarVisible = false
			};
			Grid.SetRow(Page, 1);
			Grid.SetColumn(Page, 0);
			Grid.SetColumnSpan(Page, 3);
			Page.SetBinding(SfListView.ItemsSourceProperty, "ClosePositionVM.ListPosition");
			Page.SelectionChanged += ListView_ItemSelected;
			bodyGrid.Children.Add(Page);

			textPw = new Label {
				Margin = new Thickness(10, 10, 0, 0),
				FontSize = PlatformValue(12d, 12d),
				HorizontalOptions = LayoutOptions.Start,
				Text = Translate("1184"),
				TextColor = (Color)StaticResource("ColorTextBlackGray"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(textPw, 2);
			Grid.SetColumn(textPw, 0);
			textPw.SetBinding(VisualElement.IsVisibleProperty, "ClosePositionVM.IsVisiblePassword");
			bodyGrid.Children.Add(textPw);

			var passwordFrame = new Frame {
				Margin = new Thickness(0, 10, 0, 0),
				Padding = new Thickness(8, 0, 0, 0),
				BorderColor = (Color)StaticResource("ColorFENNEVOHeaderLightGray"),
				HasShadow = false,
				HeightRequest = 35,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(passwordFrame, 2);
			Grid.SetColumn(passwordFrame, 1);
			passwordFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: textPw));

			var passwordLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(0, 0, 3, 0)
			};
			entryPassword = new CustomEntry {
				Margin = new Thickness(0),
				FontSize = 12,
				HeightRequest = 35,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			entryPassword.SetBinding(Entry.IsPasswordProperty, "IsViewPass");
			entryPassword.SetBinding(Entry.TextProperty, "ClosePositionVM.Password", BindingMode.TwoWay);
			passwordLayout.Children.Add(entryPassword);

			var seePasswordView = new SeePasswordView { VerticalOptions = LayoutOptions.CenterAndExpand };
			seePasswordView.SetBinding(SeePasswordView.ViewPassCommandProperty, "ViewPassCommand");
			seePasswordView.SetBinding(SeePasswordView.SvgScoureProperty, "LinkSvg");
			passwordLayout.Children.Add(seePasswordView);
			passwordFrame.Content = passwordLayout;
			bodyGrid.Children.Add(passwordFrame);

			var sendOrderLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(sendOrderLayout, 2);
			Grid.SetColumn(sendOrderLayout, 2);
			sendOrderLayout.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
				Binding = new Binding("ClosePositionVM.IsVisiblePassword"),
				Value = "True",
				Setters = {
					new Setter { Property = Grid.ColumnSpanProperty, Value = 1 },
					new Setter { Property = Grid.ColumnProperty, Value = 2 }
				}
			});
			sendOrderLayout.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
				Binding = new Binding("ClosePositionVM.IsVisiblePassword"),
				Value = "False",
				Setters = {
					new Setter { Property = Grid.ColumnSpanProperty, Value = 3 },
					new Setter { Property = Grid.ColumnProperty, Value = 0 }
				}
			});

			var sendOrderButton = new Button {
				Margin = new Thickness(0, 10, 10, 0),
				Padding = new Thickness(2),
				BackgroundColor = (Color)StaticResource("ColorFENNEVOBlue"),
				CornerRadius = 12,
				FontFamily = (string)StaticResource("FontFamilyRegular"),
				FontSize = PlatformValue(10d, 10d),
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate("1183"),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 100
			};
			sendOrderButton.SetBinding(Button.CommandProperty, "OrderClosePostionCommand");
			sendOrderButton.SetBinding(VisualElement.IsVisibleProperty, "ClosePositionVM.IsShowSendOrder");
			sendOrderLayout.Children.Add(sendOrderButton);
			bodyGrid.Children.Add(sendOrderLayout);

			var noteLabel = new Label {
				FontFamily = (string)StaticResource("FontHelvItalic"),
				FontSize = 10,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				MaxLines = 1,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FormattedText = new FormattedString {
					Spans = {
						new Span { Text = "(*)", TextColor = Color.Red },
						new Span { Text = " " },
						new Span { Text = Translate("1264"), TextColor = Color.Black }
					}
				}
			};
			Grid.SetRow(noteLabel, 4);
			Grid.SetColumn(noteLabel, 0);
			Grid.SetColumnSpan(noteLabel, 3);
			bodyGrid.Children.Add(noteLabel);

			rootLayout.Children.Add(bodyGrid);
			Content = rootLayout;
		}

		private View CreateColumnHeader(int column, string textKey, bool hasSeparator) {
			var cell = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(cell, column);
			cell.Children.Add(new Label {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Text = Translate(textKey),
				TextColor = (Color)StaticResource("ColorTextBlackGray"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			});
			// Only the last column passes false, so the first four headers get a separator.
			if (hasSeparator) {
				cell.Children.Add(new BoxView {
					BackgroundColor = (Color)StaticResource("ColorFENNEVOLightGray"),
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 0.5
				});
			}
			return cell;
		}

		private object StaticResource(string key) {
			// A key missing from both dictionaries makes the application indexer throw.
			if (Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private static string Translate(string key) {
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private static T PlatformValue<T>(T iOS, T android) {
			switch (Device.RuntimePlatform) {
				case Device.iOS:
					return iOS;
				case Device.Android:
					return android;
				// Other platforms get default(T), such as 0 for a font size.
				default:
					return default(T);
			}
		}
	}
}
