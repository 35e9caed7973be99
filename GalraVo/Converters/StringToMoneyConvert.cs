using System;
using System.Globalization;
using Xamarin.Forms;

namespace GalraVo.Converters
{
    /// <summary>
    /// Shows a number with thousands separators; the parameter is the most decimals to show
    /// (none when absent). Text that is not a number is shown as it is.
    /// </summary>
    public class StringToMoneyConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
                return value;
            var decimals = parameter == null ? 0 : System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return number.ToString("#,##0." + new string('#', decimals), CultureInfo.InvariantCulture).TrimEnd('.');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().Replace(",", "");
        }
    }
}
