/*
 * Builds, in code, the row layout for the popup's list of close requests. CloseRequestTemplate
 * hands the list a DataTemplate whose factory calls GenerateCellCloseRequest, which wraps the grid
 * from GenerateGridCloseRequest in a ViewCell. Each row is a five-column grid whose labels bind to
 * the row item's Symbol, Quantity and Notification and react to IsPricePosition through a trigger,
 * with thin grey BoxViews drawn as column and row dividers. Tapping the notification label runs
 * the page view model's ShowErrorCommand with the row item as its parameter.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using GalraVo.Controls;
using GalraVo.Services;
using GalraVo.Views.Login;
using System.Net.Http;
using GalraVo.Helpers;
using GalraVo.Models;

namespace GalraVo.Views.AccountManagement
{
    public partial class ClosePositionPage : PopupPage
    {

        public DataTemplate CloseRequestTemplate
        {
            // Each read of the property builds a new DataTemplate, and its factory lambda runs
            // once for every cell the list creates, so no two rows share controls.
            get { return new DataTemplate(() => GenerateCellCloseRequest()); }
        }

        ViewCell GenerateCellCloseRequest()
        {
            ViewCell cell = new ViewCell();
            // The grid becomes the cell's whole view; the list sets the cell's BindingContext to
            // the row item, and the bindings below resolve against it.
            cell.View = GenerateGridCloseRequest();
            return cell;
        }

        Grid GenerateGridCloseRequest()
        {
            Grid grid = new Grid();
            grid.ColumnSpacing = 0;
            grid.RowSpacing = 0;
            grid.Padding = new Thickness(0);
            grid.Margin = new Thickness(0);
            grid.VerticalOptions = LayoutOptions.FillAndExpand;
            // The star weights 4, 2, 2, 3 and 4 add up to 15, so on a row 300 units wide the
            // columns get 80, 40, 40, 60 and 80 units.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });
            // Row 0 takes the remaining height; row 1 is a fixed 0.5 units and holds only the
            // bottom divider line.
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });
            // Every column holds a horizontal StackLayout with its label first and then a 0.5-wide
            // BoxView aligned to the end, which draws the vertical divider at the column's right
            // edge.
            StackLayout slSymbol = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slSymbol, 0);
            Grid.SetColumn(slSymbol, 0);
            Label lblSymbol = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["ColorPriceDown"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // No source is given, so the path is looked up on the row item.
            lblSymbol.SetBinding(Label.TextProperty, "Symbol");
            slSymbol.Children.Add(lblSymbol);

            BoxView bvBorderSymbol = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVOLightGray"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
            };
            slSymbol.Children.Add(bvBorderSymbol);
            grid.Children.Add(slSymbol);

            StackLayout slAvgPrice = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slAvgPrice, 0);
            Grid.SetColumn(slAvgPrice, 1);
            // This label is not bound, so every row shows the same translated text.
            Label lblAvgPrice = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1122"),
                TextColor = (Color)Application.Current.Resources["ColorPriceDown"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            slAvgPrice.Children.Add(lblAvgPrice);
            BoxView bvAvgPrice = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVOLightGray"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
            };
            slAvgPrice.Children.Add(bvAvgPrice);
            grid.Children.Add(slAvgPrice);

            StackLayout slQuantity = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slQuantity, 0);
            Grid.SetColumn(slQuantity, 2);
            // Numbers are right-aligned with a 5-unit right margin so they stay clear of the
            // divider.
            Label lblQuantity = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)Application.Current.Resources["ColorPriceDown"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The converter is read from the application resources under the key StringToMoney
            // every time a cell is built, so that resource must be present before the list draws
            // its rows.
            lblQuantity.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)Application.Current.Resources["StringToMoney"]));
            slQuantity.Children.Add(lblQuantity);
            BoxView bvQuantity = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVOLightGray"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
            };
            slQuantity.Children.Add(bvQuantity);
            grid.Children.Add(slQuantity);

            StackLayout slBalance = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slBalance, 0);
            Grid.SetColumn(slBalance, 3);
            Label lblBalance = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                // Closing orders go at the market price, as in the buy row.
                Text = Translate("1263"),
                TextColor = (Color)Application.Current.Resources["ColorPriceDown"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // A row whose IsPricePosition is "True" shows the same text (1263).
            DataTrigger triggerBalance = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPricePosition", BindingMode.Default),
                Value = "True"
            };

            // The setter applies only while the trigger's condition holds; once it stops holding,
            // the label returns to the text set above.
            Setter setterBalance = new Setter
            {
                Property = Label.TextProperty,
                Value = Translate("1263"),
            };

            triggerBalance.Setters.Add(setterBalance);

            lblBalance.Triggers.Add(triggerBalance);

            slBalance.Children.Add(lblBalance);
            BoxView bvBalance = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVOLightGray"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
            };
            slBalance.Children.Add(bvBalance);
            grid.Children.Add(slBalance);

            StackLayout slNotification = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetRow(slNotification, 0);
            Grid.SetColumn(slNotification, 4);
            // Unlike the other columns, the text is centred and uses the smaller font, so longer
            // messages can wrap inside the column.
            Label lblNotification = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = (double)Application.Current.Resources["FontSizeSmall"],
                TextColor = (Color)Application.Current.Resources["ColorPriceUp"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblNotification.SetBinding(Label.TextProperty, "Notification");

            // The comparison value is translated once, when the cell is built; a row whose
            // Notification equals that text is drawn in ColorPriceDown and underlined, and every
            // other row stays ColorPriceUp with no underline.
            DataTrigger triggerNotification = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Notification", BindingMode.Default),
                Value = Translate("1179")
            };

            Setter setterTextColor = new Setter
            {
                Property = Label.TextColorProperty,
                Value = (Color)Application.Current.Resources["ColorPriceDown"],
            };

            Setter setterTextDecoration = new Setter
            {
                Property = Label.TextDecorationsProperty,
                Value = TextDecorations.Underline
            };

            triggerNotification.Setters.Add(setterTextColor);
            triggerNotification.Setters.Add(setterTextDecoration);

            lblNotification.Triggers.Add(triggerNotification);

            // The tap recognizer sits on the label itself and is not tied to the trigger, so
            // tapping works whether or not the text is underlined.
            var tagGestureRecognizer = new TapGestureRecognizer();
            // The source is the page, not the row item, so the command is looked up on the page's
            // view model; if that view model has no ShowErrorCommand, the binding finds no command
            // and the tap does nothing.
            tagGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowErrorCommand", source: this));
            // The path "." binds the whole row item as the command parameter, so the command
            // receives the close request that was tapped.
            tagGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            lblNotification.GestureRecognizers.Add(tagGestureRecognizer);
            slNotification.Children.Add(lblNotification);
            grid.Children.Add(slNotification);

            // This is the horizontal line under the row; it spans all five columns, and its height
            // of 0.5 matches row 1's fixed height.
            BoxView bvOrderId = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVOLightGray"],
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
            };
            Grid.SetRow(bvOrderId, 1);
            Grid.SetColumn(bvOrderId, 0);
            Grid.SetColumnSpan(bvOrderId, 5);
            grid.Children.Add(bvOrderId);

            return grid;
        }
    }
}
