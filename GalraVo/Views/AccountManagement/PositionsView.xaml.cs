/*
 * Code-behind that resizes lists to fit their rows whenever their ItemsSource changes, and clears
 * a list's selection after each pick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.Sliders;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PositionsView : ContentView
{
    public PositionsView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Only a List&lt;PositionDto&gt; is counted; any other ItemsSource type casts to null and gets
    /// the empty height.
    /// </summary>
    private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Height is 35 per row plus a fixed 74, so 3 positions give 179 (and no list, 74).
        if (e.PropertyName == "ItemsSource")
            (sender as SfListView).HeightRequest =
                (((sender as SfListView).ItemsSource as List<PositionDto>)?.Count ?? 0) *
                35 + 74;
    }

    /// <summary>
    /// Sizes the enclosing LayoutPosition rather than the list: 55 per row, so 4 items give 220,
    /// while null, empty or a non-List&lt;PositionsDto&gt; source collapses it to 0.
    /// </summary>
    private void listPositions_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "ItemsSource")
        {
            var listview = sender as SfListView;
            try
            {
                var itemsSource = listview.ItemsSource as List<PositionsDto>;
                if (itemsSource == null || itemsSource.Count == 0)
                {
                    LayoutPosition.HeightRequest = 0;
                }
                else
                {
                    LayoutPosition.HeightRequest =
                        (listview.ItemsSource as List<PositionsDto>)
                        .Count * 55;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Clearing the selection leaves no row highlighted, so tapping the same row again raises
    /// ItemSelected once more.
    /// </summary>
    private void List_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        var lv = sender as ListView;
        if (lv != null) lv.SelectedItem = null;
    }
}
