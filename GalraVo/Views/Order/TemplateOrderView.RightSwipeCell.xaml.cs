/*
 * Part of TemplateOrderView that passes the list's selection changes on to outside subscribers and
 * builds, in code, the swipe cell whose tap runs the list view model's delete command on the
 * swiped item. Colours and fonts come from this view's resources first, then from the
 * application's.
 */
using Microsoft.AppCenter.Analytics;
using GalraVo.Helpers;
using GalraVo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    public partial class TemplateOrderView : ContentView
    {
        /// <summary>
        /// Raised with the list's sender and Syncfusion selection args, which subscribers must cast
        /// to read.
        /// </summary>
        public event EventHandler OnItemSelectionChanged;

        private void SfListView_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            OnItemSelectionChanged?.Invoke(sender, e);
        }

        // Builds the cell shown when an order template is swiped: a red delete area.
        private object CreateRightSwipeCell()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorFENNEVORed");

            var deleteTap = new TapGestureRecognizer();
            // Using the list view as source means the command comes from the list's
            // BindingContext, not from the swiped item's.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.TemplateOrderVM.DeleteCommand", source: OrderTemplateListView));
            // "." passes the cell's own BindingContext, the swiped template, as the delete
            // parameter.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(deleteTap);

            var deleteLabel = new Label
            {
                BackgroundColor = (Color)FindResource("ColorPriceDown"),
                FontFamily = (string)FindResource("FontFamilyRegular"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 1,
                Text = (string)new TranslateExtension { Text = "1297" }.ProvideValue(null),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The grid has no row or column definitions, so the label fills its single implicit
            // cell.
            Grid.SetRow(deleteLabel, 0);
            Grid.SetColumn(deleteLabel, 0);
            grid.Children.Add(deleteLabel);

            return new ViewCell { View = grid };
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary's indexer throws if the key is missing there too.
            return Application.Current.Resources[key];
        }
    }
}
