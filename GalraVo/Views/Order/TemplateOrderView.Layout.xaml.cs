/*
 * Builds the template order layout in code. It holds a "+" button bound to the add-template
 * command and a swipeable, draggable SfListView bound to TemplateOrderVM, with its header loaded
 * by HeaderTemplateLoader. The constructor builds this first, then hooks the list's data source.
 */
using GalraVo.Models;
using GalraVo.ViewModels;
using RestSharp;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Views.Order
{
    public partial class TemplateOrderView : ContentView
    {
        private SfListView OrderTemplateListView;
        private DataTemplate RightSwipeTemplate;

        public TemplateOrderView()
        {
            InitializeComponent();
            // The BindingContext is the one PlaceOrderView passes down, the PlaceOrderPageViewModel
            // whose TemplateOrderVM the bindings below and the drag handler read. (A
            // TemplateOrderViewModel set here had no TemplateOrderVM for those paths, and made the
            // drag handler's cast fail; SetLBitems, called here, exists nowhere: the header's texts
            // come from HeaderTemplateLoader.)
            OrderTemplateListView.DataSource.DataSourceChanged += DataSource_DataSourceChanged;

        }

        /// <summary>
        /// The list field is created here, so any access to it must come after this call.
        /// </summary>
        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontFamilyRegular"] });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            Resources = resources;

            var rootLayout = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.White
            };

            var addButtonLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 8, 0),
                HeightRequest = 34,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35
            };

            var addButton = new Button
            {
                Margin = new Thickness(0, 2, 0, 0),
                CornerRadius = 8,
                FontFamily = (string)Application.Current.Resources["FontFamilyRegular"],
                FontSize = 30,
                HeightRequest = 30,
                Text = "+",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            if (Device.RuntimePlatform == Device.Android)
            {
                addButton.Padding = new Thickness(0, -10, 0, 0);
                addButton.BackgroundColor = Color.FromHex("#FAFAFA");
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                addButton.Padding = new Thickness(0, -5, 0, 0);
                addButton.BackgroundColor = Color.FromHex("#FFFFFF");
            }
            addButton.SetBinding(Button.CommandProperty, "TemplateOrderVM.AddTemplateCommand");

            addButtonLayout.Children.Add(addButton);
            rootLayout.Children.Add(addButtonLayout);

            OrderTemplateListView = new SfListView
            {
                AllowSwiping = true,
                DragStartMode = DragStartMode.OnHold | DragStartMode.OnDragIndicator,
                HeaderSize = 40,
                ItemSize = 45,
                SelectionBackgroundColor = Color.White,
                SwipeOffset = 70
            };
            OrderTemplateListView.SetBinding(VisualElement.HeightRequestProperty, "TemplateOrderVM.HeightListTemplate");
            OrderTemplateListView.ItemDragging += OrderTemplateListView_ItemDragging;
            OrderTemplateListView.SetBinding(SfListView.ItemsSourceProperty, "TemplateOrderVM.OrderTemplateListExtend", BindingMode.OneWay);
            OrderTemplateListView.SwipeReset += OrderTemplateListView_SwipeReset;
            OrderTemplateListView.Swiping += OrderTemplateListView_Swiping;

            // The swipe cell and the row are built by CreateRightSwipeCell and CreateOrderTemplateItem.
            RightSwipeTemplate = new DataTemplate(CreateRightSwipeCell);
            OrderTemplateListView.RightSwipeTemplate = RightSwipeTemplate;

            var headerLoader = new HeaderTemplateLoader();
            var headerTemplate = new DataTemplate(headerLoader.LoadDataTemplate);
            headerLoader.parentValues = new object[] { headerTemplate, OrderTemplateListView, rootLayout, this };
            headerLoader.root = this;
            OrderTemplateListView.HeaderTemplate = headerTemplate;

            OrderTemplateListView.ItemTemplate = new DataTemplate(CreateOrderTemplateItem);

            rootLayout.Children.Add(OrderTemplateListView);
            Content = rootLayout;
        }

        /// <summary>
        /// Runs the adapter's queued item operations on every source change.
        /// </summary>
        private void DataSource_DataSourceChanged(object sender, DataSourceChangedEventArgs e)
        {
            OrderTemplateListView.Adapter.ExecuteQueuedItemOperation();
        }
    }
}
