using System;
using static GalraVo.Configurations.AppConstants;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    /// <summary>
    /// Web view that shows the chart page of the chart service for one symbol: the full chart for
    /// ChartType Normal, the compact detail chart for Compact. The page gets the symbol, interval,
    /// update frequency, session token and locale in its query; with no symbol it shows nothing.
    /// </summary>
    public class ChartDetail : WebView
    {
        public static readonly BindableProperty SymbolProperty =
            BindableProperty.Create(nameof(Symbol), typeof(string), typeof(ChartDetail), "", BindingMode.TwoWay, propertyChanged: UpdateSource);

        public static readonly BindableProperty IntervalProperty =
            BindableProperty.Create(nameof(Interval), typeof(string), typeof(ChartDetail), "D", propertyChanged: UpdateSource);

        public static readonly BindableProperty UpdateFrequencyProperty =
            BindableProperty.Create(nameof(UpdateFrequency), typeof(string), typeof(ChartDetail), "5000", propertyChanged: UpdateSource);

        public static readonly BindableProperty LocaleProperty =
            BindableProperty.Create(nameof(Locale), typeof(string), typeof(ChartDetail), "VI", propertyChanged: UpdateSource);

        public static readonly BindableProperty SessionTokenProperty =
            BindableProperty.Create(nameof(SessionToken), typeof(string), typeof(ChartDetail), "", propertyChanged: UpdateSource);

        public static readonly BindableProperty ChartTypeProperty =
            BindableProperty.Create(nameof(ChartType), typeof(ChartType), typeof(ChartDetail), ChartType.Normal, propertyChanged: UpdateSource);

        public string Symbol
        {
            get { return (string)GetValue(SymbolProperty); }
            set { SetValue(SymbolProperty, value); }
        }

        public string Interval
        {
            get { return (string)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        public string UpdateFrequency
        {
            get { return (string)GetValue(UpdateFrequencyProperty); }
            set { SetValue(UpdateFrequencyProperty, value); }
        }

        public string Locale
        {
            get { return (string)GetValue(LocaleProperty); }
            set { SetValue(LocaleProperty, value); }
        }

        public string SessionToken
        {
            get { return (string)GetValue(SessionTokenProperty); }
            set { SetValue(SessionTokenProperty, value); }
        }

        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// The address of the chart page, or null while there is no symbol.
        /// </summary>
        public string ChartUrl
        {
            get
            {
                if (string.IsNullOrEmpty(Symbol))
                {
                    return null;
                }
                var page = ChartType == ChartType.Compact ? ChartConstants.ChartDetailWhite : ChartConstants.ChartWhite;
                return $"{ChartConstants.DataFeedApiUrl}/{page}"
                    + $"?symbol={Uri.EscapeDataString(Symbol)}"
                    + $"&interval={Uri.EscapeDataString(Interval ?? "")}"
                    + $"&updateFrequency={Uri.EscapeDataString(UpdateFrequency ?? "")}"
                    + $"&session={Uri.EscapeDataString(SessionToken ?? "")}"
                    + $"&locale={Uri.EscapeDataString(Locale ?? "")}";
            }
        }

        private static void UpdateSource(BindableObject bindable, object oldValue, object newValue)
        {
            var chart = (ChartDetail)bindable;
            var url = chart.ChartUrl;
            chart.Source = url == null ? null : new UrlWebViewSource { Url = url };
        }
    }
}
