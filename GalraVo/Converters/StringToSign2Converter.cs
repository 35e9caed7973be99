using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace GalraVo.Converters
{
    /// <summary>
    /// Writes Vietnamese text without its diacritics, e.g. "Nguyễn Đức" as "Nguyen Duc".
    /// </summary>
    public class StringToSign2Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (value?.ToString() ?? "").Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD);
            return new string(text.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray())
                .Normalize(NormalizationForm.FormC);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
