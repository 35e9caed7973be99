/*
 * Builds in code a three-column Xamarin.Forms grid for a close-position summary: a header row of
 * translated titles, a row of bound money values, a legend block and a thin bottom line.
 * LoadDataTemplate sizes the grid. It then builds each cell with CreateCell, fills it with a
 * title, a bound value or a separator, and places it through AddToGrid. Colours and the money
 * converter are looked up by key in the application's resource dictionary, so Application.Current
 * must exist and hold those keys first. The value bindings resolve against whatever BindingContext
 * the returned grid is given.
 */
using GalraVo.Helpers;
using GalraVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HelpersClass   = GalraVo.Helpers;
using ServicesClass  = GalraVo.Services;
using ModelsClass    = GalraVo.Models;
using ViewModelClass = GalraVo.ViewModels;

namespace GalraVo.Views.Sliders.Status
{
  public partial class StatusView : ContentView
  {

    private sealed partial class ClosePositionTemplate
    {
      /// <summary>
      /// Returns the grid as object. Each cell is a horizontal StackLayout, so a separator added
      /// after the label sits at the cell's right edge. Cells in the last column skip it because
      /// nothing follows them.
      /// </summary>
      internal object LoadDataTemplate()
      {
        var grid = new Grid
        {
          HorizontalOptions = LayoutOptions.FillAndExpand,
          ColumnSpacing = 0,
          RowSpacing = 0,
          VerticalOptions = LayoutOptions.FillAndExpand
        };
        // Three equal star columns, so each takes one third of the width whatever the text length.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Row plan: 0 auto-height headers, 1 values (35), 2 one-unit line, 3 legend headers (35),
        // 4 one-unit line, 5 price up/down (35), 6 half-unit bottom line.
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

        // Column headers
        var firstHeader = CreateCell("ColorFENNEVOHeaderLightGray");
        firstHeader.Children.Add(CreateTitle("1236"));
        firstHeader.Children.Add(CreateSeparator());
        AddToGrid(grid, firstHeader, 0, 0);

        var secondHeader = CreateCell("ColorFENNEVOHeaderLightGray");
        secondHeader.Children.Add(CreateTitle("1237"));
        secondHeader.Children.Add(CreateSeparator());
        AddToGrid(grid, secondHeader, 1, 0);

        var thirdHeader = CreateCell("ColorFENNEVOHeaderLightGray");
        thirdHeader.Children.Add(CreateTitle("1247"));
        AddToGrid(grid, thirdHeader, 2, 0);

        // Values
        var firstValue = CreateCell(null);
        firstValue.Children.Add(CreateValue("ClosePositionVM.AssetFuture.Dvsd"));
        var firstValueSeparator = CreateSeparator();
        // Only this value separator gets a colour and a 0.5 width. The other separators keep the
        // BoxView defaults.
        firstValueSeparator.BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray");
        firstValueSeparator.WidthRequest = 0.5;
        firstValue.Children.Add(firstValueSeparator);
        AddToGrid(grid, firstValue, 0, 1);

        var secondValue = CreateCell(null);
        secondValue.Children.Add(CreateValue("ClosePositionVM.AssetFuture.Dfpts"));
        secondValue.Children.Add(CreateSeparator());
        AddToGrid(grid, secondValue, 1, 1);

        var thirdValue = CreateCell(null);
        thirdValue.Children.Add(CreateValue("ClosePositionVM.AssetFuture.ProfitLossPos"));
        AddToGrid(grid, thirdValue, 2, 1);

        var valuesLine = new BoxView
        {
          VerticalOptions = LayoutOptions.Start,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Spans all three columns (0 to 2) of the one-unit row 2, drawing a line under the values.
        AddToGrid(grid, valuesLine, 0, 2, 3);

        // Legend
        var legendTitle = CreateCell("ColorFENNEVOHeaderLightGray");
        legendTitle.Children.Add(CreateTitle("1089"));
        legendTitle.Children.Add(CreateSeparator());
        // Row span 3 makes the legend title cover column 0 from row 3 through row 5, beside the
        // header, line and price rows.
        AddToGrid(grid, legendTitle, 0, 3, 1, 3);

        var legendHeader = CreateCell("ColorFENNEVOHeaderLightGray");
        legendHeader.Children.Add(CreateTitle("1239"));
        // Spans columns 1 and 2, so this header sits above both the up and down labels.
        AddToGrid(grid, legendHeader, 1, 3, 2);

        var legendLine = new BoxView
        {
          VerticalOptions = LayoutOptions.Start,
          BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
          WidthRequest = 0.5,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Placed in row 4 under columns 1 and 2 only, leaving column 0 to the tall legend title.
        AddToGrid(grid, legendLine, 1, 4, 2);

        var priceUp = CreateCell("ColorFENNEVOHeaderLightGray");
        var priceUpTitle = CreateTitle("1121");
        // Same translated-title builder, but the text colour is replaced by the price-up resource
        // colour.
        priceUpTitle.TextColor = (Color)FindResource("ColorPriceUp");
        priceUp.Children.Add(priceUpTitle);
        priceUp.Children.Add(CreateSeparator());
        AddToGrid(grid, priceUp, 1, 5);

        var priceDown = CreateCell("ColorFENNEVOHeaderLightGray");
        var priceDownTitle = CreateTitle("1122");
        priceDownTitle.TextColor = (Color)FindResource("ColorPriceDown");
        priceDown.Children.Add(priceDownTitle);
        AddToGrid(grid, priceDown, 2, 5);

        var bottomLine = new BoxView
        {
          Margin = new Thickness(0),
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Fills the half-unit row 6 across all three columns.
        AddToGrid(grid, bottomLine, 0, 6, 3);

        return grid;
      }

      /// <summary>
      /// Spans are set only when they differ from 1, which is already the grid's default. For
      /// example (grid, legendTitle, 0, 3, 1, 3) sets column 0, row 3 and row span 3.
      /// </summary>
      private static void AddToGrid(Grid grid, View view, int column, int row, int columnSpan = 1, int rowSpan = 1)
      {
        Grid.SetColumn(view, column);
        Grid.SetRow(view, row);
        if (columnSpan != 1)
          Grid.SetColumnSpan(view, columnSpan);
        if (rowSpan != 1)
          Grid.SetRowSpan(view, rowSpan);
        grid.Children.Add(view);
      }

      private static StackLayout CreateCell(string backgroundKey)
      {
        var cell = new StackLayout
        {
          Spacing = 0,
          Orientation = StackOrientation.Horizontal,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand
        };
        // A null key leaves the background unset, which is how the value cells stay uncoloured.
        if (backgroundKey != null)
          cell.BackgroundColor = (Color)FindResource(backgroundKey);
        return cell;
      }

      /// <summary>
      /// Centres the translated text in the space the cell gives it.
      /// </summary>
      private static Label CreateTitle(string textKey)
      {
        return new Label
        {
          Text = Translate(textKey),
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand
        };
      }

      /// <summary>
      /// EndAndExpand pushes the value to the right of its cell, and the right margin of 5 keeps it
      /// off the separator.
      /// </summary>
      private static Label CreateValue(string path)
      {
        var label = new Label
        {
          Margin = new Thickness(0, 0, 5, 0),
          HorizontalOptions = LayoutOptions.EndAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand
        };
        // The path is resolved from the grid's BindingContext, one way only, and the text passes
        // through the StringToMoney converter resource.
        label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.OneWay, (IValueConverter)FindResource("StringToMoney")));
        return label;
      }

      /// <summary>
      /// Fills the cell height and aligns to the end, so it marks the right boundary between
      /// columns.
      /// </summary>
      private static BoxView CreateSeparator()
      {
        return new BoxView
        {
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.End
        };
      }

      /// <summary>
      /// The result is cast by each caller. A resource of the wrong type raises an
      /// InvalidCastException at the cast.
      /// </summary>
      private static object FindResource(string key)
      {
        return Application.Current.Resources[key];
      }

      private static string Translate(string key)
      {
        // Calls the markup extension directly from code, passing no service provider, and casts
        // its result to string.
        return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
      }
    }
  }
}
