/*
 * A reusable order-book row view that shows an index, a price and a quantity, and tints itself for
 * a buy or a sell. Each public property stores its value in a bindable property. The matching
 * property-changed callback then copies the new value into the named child controls from the XAML:
 * IndexButton, PriceLabel, QuantityNumberLabel and StackLayout. Null values are ignored, so the
 * previous display stays in place.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BestBuySellView : ContentView
    {
        /// <summary>
        /// Defaults to an empty string with one-way binding. IndexPropertyChanged copies each
        /// change onto the button text.
        /// </summary>
        public static readonly BindableProperty IndexProperty =
            BindableProperty.Create("Text", typeof(string), typeof(BestBuySellView), "" , BindingMode.OneWay, null, IndexPropertyChanged, null);

        public static readonly BindableProperty PriceProperty =
            BindableProperty.Create("Text", typeof(string), typeof(BestBuySellView), "",
                BindingMode.OneWay, null, PricePropertyChanged, null);

        public static readonly BindableProperty QuantityNumberProperty =
            BindableProperty.Create("Text", typeof(string), typeof(BestBuySellView), "",
                BindingMode.OneWay, null, QuantityNumberPropertyChanged, null);

        public static readonly BindableProperty IsBuyProperty =
            BindableProperty.Create("Text", typeof(bool), typeof(BestBuySellView), true,
                BindingMode.OneWay, null, IsBuyPropertyChanged, null);

        /// <summary>
        /// Casts the bindable object to this view and shows the new value through ToString, so an
        /// integer 3 becomes "3". A null new value leaves the button text unchanged.
        /// </summary>
        private static void IndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as BestBuySellView;
            if (newValue != null)
            {
                control.IndexButton.Text = newValue.ToString();
            }
        }

        private static void PricePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as BestBuySellView;
            if (newValue != null)
            {
                control.PriceLabel.Text = newValue.ToString();
            }
        }

        private static void QuantityNumberPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as BestBuySellView;
            if (newValue != null)
            {
                control.QuantityNumberLabel.Text = newValue.ToString();
            }
        }

        /// <summary>
        /// True gives both labels the price-up color and the buy background. False gives them the
        /// price-down color and the sell background. The index button is not recolored either way.
        /// </summary>
        private static void IsBuyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as BestBuySellView;
            if (newValue != null)
            {
                // The unboxing cast expects the stored value to be a bool.
                if ((bool)newValue)
                {
                    control.QuantityNumberLabel.TextColor = Configurations.AppConstants.ColorConstants.ColorPriceUp;
                    control.PriceLabel.TextColor = Configurations.AppConstants.ColorConstants.ColorPriceUp;
                    control.StackLayout.BackgroundColor = Configurations.AppConstants.ColorConstants.ColorFENNEVOBuyGreenBG;
                }
                else
                {
                    control.QuantityNumberLabel.TextColor = Configurations.AppConstants.ColorConstants.ColorPriceDown;
                    control.PriceLabel.TextColor = Configurations.AppConstants.ColorConstants.ColorPriceDown;
                    control.StackLayout.BackgroundColor = Configurations.AppConstants.ColorConstants.ColorFENNEVOSellRedBG;
                }
            }
        }

        /// <summary>
        /// Typed as object so bindings can supply numbers or strings. The getter returns the stored
        /// value, not the text shown on screen.
        /// </summary>
        public object Index
        {
            set
            {
                SetValue(IndexProperty, value);
            }
            get
            {
                return GetValue(IndexProperty);
            }
        }

        public object Price
        {
            set
            {
                SetValue(PriceProperty, value);
            }
            get
            {
                return GetValue(PriceProperty);
            }
        }

        public object QuantityNumber
        {
            set
            {
                SetValue(QuantityNumberProperty, value);
            }
            get
            {
                return GetValue(QuantityNumberProperty);
            }
        }

        /// <summary>
        /// The getter unboxes the stored value, which defaults to true.
        /// </summary>
        public bool IsBuy
        {
            set
            {
                SetValue(IsBuyProperty, value);
            }
            get
            {
                return (bool)GetValue(IsBuyProperty);
            }
        }

        public BestBuySellView()
        {
            // Must run before any property is assigned, because the callbacks use the named
            // controls this call creates.
            InitializeComponent();

            IsBuy = true;
        }
    }
}
