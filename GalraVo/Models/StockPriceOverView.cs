/*
 * Carries a reduced quote for an overview list, with the same Prism notification pattern as
 * StockPriceOrder. Prices are stored as raw strings. Changing the match, reference, ceiling or
 * floor price re-announces ChangeColor, so a bound color follows the latest values.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Configurations;
using Prism.Mvvm;
using GalraVo.Helpers;

namespace GalraVo.Models
{
    public class StockPriceOverView : BindableBase
    {
        private string _matchPrice;
        private string _stockCode;
        private string _diff;
        private string _totalQuantity;
        private string _refPrice;
        private string _ceilingPrice;
        private string _floorPrice;
        private string _changePrice;

        public string StockCode
        {
            get { return _stockCode; }
            set { SetProperty(ref _stockCode, value); }
        }

        public string MatchPrice
        {
            // Returns formatted text, not the stored string: one decimal with grouping, then ".0"
            // removed, so "1234" reads as "1,234".
            get { return NumberHelpers.ConvertToDouble(_matchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", ""); }
            set
            {
                if (SetProperty(ref _matchPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                }
            }
        }

        /// <summary>
        /// Returned as stored, without the plus sign StockPriceOrder adds, and with no icon
        /// depending on it.
        /// </summary>
        public string ChangePrice
        {
            get { return _changePrice; }
            set
            {
                SetProperty(ref _changePrice, value);
            }
        }

        public string Diff
        {
            get { return _diff; }
            set { SetProperty(ref _diff, value); }
        }

        public string TotalQuantity
        {
            // "N0" rounds to a whole number with group separators, so "1234567.6" shows as
            // "1,234,568".
            get { return NumberHelpers.ConvertToDouble(_totalQuantity).ToString("N0", AppSettings.EnglishCultureInfo); }
            set { SetProperty(ref _totalQuantity, value); }
        }

        /// <summary>
        /// Same ordered ranking as StockPriceOrder.ChangeColor: ceiling, then reference, then floor
        /// equality, then above or below reference. A missing match price gives ColorBlack here
        /// rather than the reference color.
        /// </summary>
        public Xamarin.Forms.Color ChangeColor
        {
            get
            {
                if (string.IsNullOrEmpty(_matchPrice)) return ColorConstants.ColorBlack;
                var matchPrice = NumberHelpers.ConvertToDouble(_matchPrice);
                if (matchPrice == 0.0) return ColorConstants.ColorRefPrice;
                if (matchPrice == NumberHelpers.ConvertToDouble(CeilingPrice)) return ColorConstants.ColorCeilPrice;
                if (matchPrice == NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorRefPrice;
                if (matchPrice == NumberHelpers.ConvertToDouble(FloorPrice)) return ColorConstants.ColorFloorPrice;
                if (matchPrice > NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorPriceUp;
                return matchPrice < NumberHelpers.ConvertToDouble(RefPrice) ? ColorConstants.ColorPriceDown : ColorConstants.ColorRefPrice;
            }
        }

        public string RefPrice
        {
            get { return _refPrice; }
            set
            {
                // Every bound in the ranking re-announces ChangeColor, so a new reference, ceiling
                // or floor recolors the current match price.
                if (SetProperty(ref _refPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                }
            }
        }

        public string CeilingPrice
        {
            get { return _ceilingPrice; }
            set
            {
                if (SetProperty(ref _ceilingPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                }
            }
        }

        public string FloorPrice
        {
            get { return _floorPrice; }
            set
            {
                if (SetProperty(ref _floorPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                }
            }
        }
    }
}
