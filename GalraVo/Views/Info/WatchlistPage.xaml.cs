/*
 * Code-behind for a landscape stock watchlist page. It assigns the list, footer and popup
 * templates, and keeps header row items lined up with horizontal scrolling. It sizes the content
 * list from its first row and places a popup menu next to a tapped stock row. It also passes label
 * changes on to BackgroundColorChangerHelper. The scroll handler writes _scrolledX, which the
 * item-appearing handler reads later. OnAppearing forces landscape and OnDisappearing forces
 * portrait, so the two act as a pair.
 */
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Enums;
using GalraVo.ViewModels.Info;
using Syncfusion.XForms.PopupLayout;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using View = Xamarin.Forms.View;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchlistPage : ContentPage
    {
        /// <summary>
        /// Last horizontal offset taken from ScrollX; it is applied to header items when they
        /// scroll or appear.
        /// </summary>
        private double _scrolledX;

        /// <summary>
        /// Set to true in OnAppearing; nothing in this class sets it back to false.
        /// </summary>
        public static bool IsWathList;

        public static NavigationPage CurrentNavigationPage { get; private set; }

        /// <summary>
        /// Points to the most recently constructed instance, since each constructor overwrites it.
        /// </summary>
        public static Page CurrentWathList;
        /// <summary>
        /// Last vertical offset of ContentListView, written only by ContentListView_OnScrolled.
        /// </summary>
        private double _positionContenView;
        App myApp;
        public WatchlistPage()
        {
            InitializeComponent();
            // The page's row, footer and series-list templates are built in code.
            ListViewIndexes.ItemTemplate = new DataTemplate(CreateIndexItemCell);
            // The footer template gets a back-reference to this page through root.
            ListViewIndexes.FooterTemplate = new DataTemplate(new IndexFooterTemplate { root = this }.LoadDataTemplate);
            ContentListView.ItemTemplate = new DataTemplate(PopupContent);
            // Both category popups get the same content; OptionItemPopup_OnTapped chooses which
            // one to show based on the platform.
            CategoryPopup.PopupView.ContentTemplate = CreateCategoryListTemplate();
            CategoryPopupCustom.PopupView.ContentTemplate = CreateCategoryListTemplate();
            CurrentWathList = this;
            // The as cast gives null when the current application is not App, and then the page
            // marker is not set.
            myApp = Application.Current as App;
            if (myApp != null)
            {
                myApp.Page = CurrentPage.WatchList;
            }
        }


        private void ContentScrollView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var scrollView = (ScrollView)sender;
            // Only ScrollX changes matter here; every other property notification is ignored.
            if (e.PropertyName.Equals(ScrollView.ScrollXProperty.PropertyName))
            {
                _scrolledX = scrollView.ScrollX;

                // Moving each header item right by the scroll offset cancels out the scroll, so
                // the item appears pinned in place. Every entry must be a StackLayout, or the cast
                // throws.
                foreach (StackLayout itemStackLayout in ContentListView.HeaderRowItems)
                {
                    itemStackLayout.TranslationX = _scrolledX;
                }
                // Only the second child of HeaderAbsoluteLayout follows the scroll, and the count
                // check avoids an index error.
                if (HeaderAbsoluteLayout.Children.Count > 1)
                    HeaderAbsoluteLayout.Children[1].TranslationX = _scrolledX;
            }
        }

        private void ContentListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var index = e.ItemIndex;

            // When an item within the header range appears, any header item whose TranslationX
            // differs from _scrolledX is reset to it.
            if (index >= 0 && index < ContentListView.HeaderRowItems.Count)
            {
                for (var i = 0; i < ContentListView.HeaderRowItems.Count; i++)
                {
                    if (Math.Abs(ContentListView.HeaderRowItems[i].TranslationX - _scrolledX) > 0)
                        ContentListView.HeaderRowItems[i].TranslationX = _scrolledX;
                }
            }
        }

        private void ContentListView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Width is the sum of the StackLayout children of the first row. For example, columns
            // 100, 80 and 120 give 300. With no rows the width becomes 0.
            if (e.PropertyName.Equals(ListView.ItemsSourceProperty.PropertyName))
            {
                double widthRequest = 0;
                if (ContentListView.ItemRows.Count > 0)
                {
                    foreach (var item in ContentListView.ItemRows[0].Children)
                    {
                        var itemStackLayout = item as StackLayout;
                        if (itemStackLayout != null)
                            widthRequest += itemStackLayout.Width;
                    }
                }
                ContentListView.WidthRequest = widthRequest;
            }
        }

        private void SelectItemPopup_OnTapped(object sender, EventArgs e)
        {
            //Deciding the sfPolupLayout position using runtime
            var display = DeviceDisplay.MainDisplayInfo;
            var deviceHeight = display.Height;
            var stackLayout = sender as StackLayout;

            if (stackLayout != null)
            {
                // The first child of the tapped row must be a Label holding the stock code, and
                // BindingContext must be a WatchlistPageViewModel.
                var lblStockCode = ((Label)stackLayout.Children[0]).Text;

                // FindIndex returns -1 when the code is not found, which still yields a y offset,
                // such as 93 on Android.
                var index = (BindingContext as WatchlistPageViewModel).StockWatchList
                    .FindIndex(x => x.StockCode == lblStockCode);

                // y is index*43 plus a base value. For index 2 on Android that is 2*43+136=222.
                // Index 3 uses base 96 on Android, giving 225. iOS uses base 80 in every case.
                if (index != 3)
                {
                    if (Device.RuntimePlatform == "iOS")
                        popupLayout.Show(82, (index * 43) + 80);
                    else
                        popupLayout.Show(82, (index * 43) + 136);
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS")
                        popupLayout.Show(82, (index * 43) + 80);
                    else
                        popupLayout.Show(82, (index * 43) + 96);
                }
            }
        }

        private void OptionItemPopup_OnTapped(object sender, EventArgs e)
        {
            // iOS shows CategoryPopup and other platforms show CategoryPopupCustom. Both are
            // anchored to the top of popupLayout with a horizontal offset of 200.
            if (Device.RuntimePlatform == "iOS")
                CategoryPopup.ShowRelativeToView(popupLayout, RelativePosition.AlignTop, 200, 0);
            else
                CategoryPopupCustom.ShowRelativeToView(popupLayout, RelativePosition.AlignTop, 200, 0);
        }

        private void WatchList_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A label inside a StackLayout passes that layout with true; any other label passes
            // null and false.
            if (sender is Label lbl)
            {
                if (lbl.Parent is StackLayout stacklayout)
                {
                    BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, stacklayout, true);
                }
                else
                {
                    BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, null, false);
                }
            }
        }

        private void WatchListBGGrayLight_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only labels whose parent is a StackLayout get the dark gray change; all other
            // senders are ignored.
            if (sender is Label lbl)
            {
                if (lbl.Parent != null)
                {
                    if (lbl.Parent is StackLayout stacklayout)
                    {
                        BackgroundColorChangerHelper.SetBackgroundDarkGrayColorChange(sender, e, stacklayout);
                    }
                }
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Landscape is forced here and undone by ForcePortrait in OnDisappearing.
            DependencyService.Get<IOrientationHandler>().ForceLandscape();
            ListViewIndexes.IsVisible = true;
            CustomScrollView.IsVisible = true;
            IsWathList = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        private void ContentListView_OnScrolled(object sender, ScrolledEventArgs e)
        {
            _positionContenView = e.ScrollY;
            var cTotalHeight = ContentListView.Height;
        }

        private void ClosePopupMenu_Tapped(object sender, EventArgs e)
        {
            // Closes the row popup opened by SelectItemPopup_OnTapped.
            popupLayout.IsOpen = false;
        }

        private void LabelItem_Tapped(object sender, EventArgs e)
        {
            // Both category popups are closed, because either one may be open depending on the
            // platform.
            CategoryPopup.IsOpen = false;
            CategoryPopupCustom.IsOpen = false;
        }

        /// <summary>
        /// This and the four handlers below it are identical. On each Text change they call
        /// ChangeBackGroundColorIndex with the same color and index.
        /// </summary>
        private void Change_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                BackgroundColorChangerHelper.ChangeBackGroundColorIndex(sender, "#4D4D4D", 1);
            }
        }

        private void IndexValue_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                BackgroundColorChangerHelper.ChangeBackGroundColorIndex(sender, "#4D4D4D", 1);
            }
        }

        private void ChangePercent_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                BackgroundColorChangerHelper.ChangeBackGroundColorIndex(sender, "#4D4D4D", 1);
            }
        }

        private void TotalQty_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                BackgroundColorChangerHelper.ChangeBackGroundColorIndex(sender, "#4D4D4D", 1);
            }
        }

        private void TotalValue_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                BackgroundColorChangerHelper.ChangeBackGroundColorIndex(sender, "#4D4D4D", 1);
            }
        }
    }
}
