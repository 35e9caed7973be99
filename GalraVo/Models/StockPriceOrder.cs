/*
 * Holds one stock's live quote and its three-level bid and ask book as raw strings, and exposes
 * display strings, colors and a direction icon for data binding. Each raw property is set through
 * Prism's SetProperty. When the value really changes, the setter also raises change notifications
 * for every derived property that reads it, so bound views refresh their text and colors. The
 * ValueStr properties format numbers on read with "N1" in the English culture and strip ".0". The
 * color properties rank a price against the ceiling, reference and floor prices. Nothing derived
 * is cached, so every read recomputes from the current fields.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Configurations;

namespace GalraVo.Models
{
    /// <summary>
    /// Raw values stay strings exactly as assigned. Their numeric meaning comes back through
    /// NumberHelpers.ConvertToDouble on each read, so setters may run in any order and the latest
    /// value of each field is what the derived properties see.
    /// </summary>
    public class StockPriceOrder : BindableBase
    {
        /// <summary>
        /// Backing fields for the raw strings. The ValueStr and Color getters read these directly
        /// or through the plain properties, never a stored copy of a formatted result.
        /// </summary>
        private string _matchPrice;
        private string _stockCode;
        private string _diff;
        private string _totalQuantity;
        private string _refPrice;
        private string _ceilingPrice;
        private string _floorPrice;
        private string _changePrice;
        private string _buyPrice1;
        private string _buyPrice2;
        private string _buyPrice3;
        private string _sellPrice1;
        private string _sellPrice2;
        private string _sellPrice3;
        private string _buyQty1;
        private string _buyQty2;
        private string _buyQty3;
        private string _sellQty1;
        private string _sellQty2;
        private string _sellQty3;
        private string _highestPrice;
        private string _lowestPrice;
        private string _openPrice;
        private string _maturityDate;
        private string _openInterest;
        private string _matchQty;
        private string _foreignSell;
        private string _foreignBuy;
        private string _marketStatus;
        private string _changePricePct;

        /// <summary>
        /// No derived property reads the code, so only its own change is raised.
        /// </summary>
        public string StockCode
        {
            get { return _stockCode; }
            set { SetProperty(ref _stockCode, value); }
        }
        /// <summary>
        /// Unlike the other raw properties, the getter returns formatted text, not the stored
        /// string. The value is converted to double, written with one decimal and group separators
        /// in the English culture, and ".0" is removed, so "1234" reads back as "1,234" and "12.5"
        /// stays "12.5". ChangeColor reads _matchPrice for this reason.
        /// </summary>
        public string MatchPrice
        {
            get { return NumberHelpers.ConvertToDouble(_matchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", ""); }
            set
            {
                // SetProperty returns true only when the value differs, so dependents are
                // re-announced only on a real change. Both ChangeColor and MatchPriceValueStr read
                // the match price.
                if (SetProperty(ref _matchPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("MatchPriceValueStr");
                }
            }
        }
        /// <summary>
        /// MatchQtyValueStr is the only dependent, so it is the only extra notification.
        /// </summary>
        public string MatchQty
        {
            get { return _matchQty; }
            set
            {
                if (SetProperty(ref _matchQty, value))
                {
                    RaisePropertyChanged("MatchQtyValueStr");
                }
            }
        }
        /// <summary>
        /// The getter adds a leading plus sign to a positive value that lacks one, so "2.35" reads
        /// as "+2.35". Zero, negative and already signed values come back as stored.
        /// </summary>
        public string ChangePricePct
        {
            get
            {
                // The Contains test keeps a value such as "+2.35" from turning into "++2.35".
                if (NumberHelpers.ConvertToDouble(_changePricePct) > 0 && !_changePricePct.Contains("+"))
                {
                    return "+" + _changePricePct;
                }

                return _changePricePct;
            }
            set { SetProperty(ref _changePricePct, value); }
        }

        /// <summary>
        /// Same sign rule as ChangePricePct: a positive "0.5" reads as "+0.5", while "-0.5" and "0"
        /// are returned unchanged.
        /// </summary>
        public string ChangePrice
        {
            get
            {
                if (NumberHelpers.ConvertToDouble(_changePrice) > 0 && !_changePrice.Contains("+"))
                {
                    return "+" + _changePrice;
                }

                return _changePrice;
            }
            set
            {
                // StockIcon parses the raw change field, not this signed getter, so it has to be
                // re-announced whenever the stored change differs.
                if (SetProperty(ref _changePrice, value))
                {
                    RaisePropertyChanged("StockIcon");
                }
            }
        }

        /// <summary>
        /// Stored and returned unchanged; no other property in the class reads it.
        /// </summary>
        public string Diff
        {
            get { return _diff; }
            set { SetProperty(ref _diff, value); }
        }

        public string TotalQuantity
        {
            get { return _totalQuantity; }
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                {
                    RaisePropertyChanged("TotalQuantityValueStr");
                }
            }
        }

        /// <summary>
        /// Ranks the match price against the day's bounds. The checks run in a fixed order, so when
        /// prices coincide the earlier one wins: a match equal to both ceiling and reference gets
        /// the ceiling color. Example: with reference 10, ceiling 10.7 and floor 9.3, a match of
        /// 10.2 fails the three equality tests and is above reference, giving ColorPriceUp. A match
        /// of 9.3 gives ColorFloorPrice.
        /// </summary>
        public Color ChangeColor
        {
            get
            {
                // A missing match price and a zero price both fall back to the reference color, so
                // a stock with no trade yet shows as neutral.
                if (string.IsNullOrEmpty(_matchPrice)) return ColorConstants.ColorRefPrice;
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
                // All four color properties compare against the reference price, so each is
                // re-announced together with the reference text.
                if (SetProperty(ref _refPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("RefPriceValueStr");
                    RaisePropertyChanged("HighestColor");
                    RaisePropertyChanged("LowestColor");
                    RaisePropertyChanged("OpenColor");
                }
            }
        }

        public string CeilingPrice
        {
            get { return _ceilingPrice; }
            set
            {
                // The ceiling enters every color ranking as the first equality test, so all four
                // colors refresh along with its text.
                if (SetProperty(ref _ceilingPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("CeilingPriceValueStr");
                    RaisePropertyChanged("HighestColor");
                    RaisePropertyChanged("LowestColor");
                    RaisePropertyChanged("OpenColor");
                }
            }
        }

        public string FloorPrice
        {
            get { return _floorPrice; }
            set
            {
                // The floor is the third equality test in every color ranking, so all four colors
                // refresh along with its text.
                if (SetProperty(ref _floorPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("FloorPriceValueStr");
                    RaisePropertyChanged("HighestColor");
                    RaisePropertyChanged("LowestColor");
                    RaisePropertyChanged("OpenColor");
                }
            }
        }

        /// <summary>
        /// Levels 2 and 3 of each side refresh only their own text. Level 1 also depends on its
        /// quantity and on the market status, as the level-1 ValueStr getters show.
        /// </summary>
        public string BuyPrice1
        {
            get { return _buyPrice1; }
            set
            {
                if (SetProperty(ref _buyPrice1, value))
                {
                    RaisePropertyChanged("BuyPrice1ValueStr");
                }
            }
        }

        public string BuyPrice2
        {
            get { return _buyPrice2; }
            set
            {
                if (SetProperty(ref _buyPrice2, value))
                {
                    RaisePropertyChanged("BuyPrice2ValueStr");
                }
            }
        }

        public string BuyPrice3
        {
            get { return _buyPrice3; }
            set
            {
                if (SetProperty(ref _buyPrice3, value))
                {
                    RaisePropertyChanged("BuyPrice3ValueStr");
                }
            }
        }

        public string SellPrice1
        {
            get { return _sellPrice1; }
            set
            {
                if (SetProperty(ref _sellPrice1, value))
                {
                    RaisePropertyChanged("SellPrice1ValueStr");
                }
            }
        }

        public string SellPrice2
        {
            get { return _sellPrice2; }
            set
            {
                if (SetProperty(ref _sellPrice2, value))
                {
                    RaisePropertyChanged("SellPrice2ValueStr");
                }
            }
        }

        public string SellPrice3
        {
            get { return _sellPrice3; }
            set
            {
                if (SetProperty(ref _sellPrice3, value))
                {
                    RaisePropertyChanged("SellPrice3ValueStr");
                }
            }
        }

        public string BuyQty1
        {
            get { return _buyQty1; }
            set
            {
                // BuyPrice1ValueStr depends on this quantity. With a zero best bid and a positive
                // quantity it may show the market status instead of a price, so it has to refresh
                // too.
                if (SetProperty(ref _buyQty1, value))
                {
                    RaisePropertyChanged("BuyQty1ValueStr");
                    RaisePropertyChanged("BuyPrice1ValueStr");
                }
            }
        }

        public string BuyQty2
        {
            get { return _buyQty2; }
            set
            {
                if (SetProperty(ref _buyQty2, value))
                {
                    RaisePropertyChanged("BuyQty2ValueStr");
                }
            }
        }

        public string BuyQty3
        {
            get { return _buyQty3; }
            set
            {
                if (SetProperty(ref _buyQty3, value))
                {
                    RaisePropertyChanged("BuyQty3ValueStr");
                }
            }
        }

        public string SellQty1
        {
            get { return _sellQty1; }
            set
            {
                // SellPrice1ValueStr shows the market status only when this quantity is positive
                // and the best ask is zero, so a quantity change re-announces it.
                if (SetProperty(ref _sellQty1, value))
                {
                    RaisePropertyChanged("SellQty1ValueStr");
                    RaisePropertyChanged("SellPrice1ValueStr");
                }
            }
        }

        public string SellQty2
        {
            get { return _sellQty2; }
            set
            {
                if (SetProperty(ref _sellQty2, value))
                {
                    RaisePropertyChanged("SellQty2ValueStr");
                }
            }
        }

        public string SellQty3
        {
            get { return _sellQty3; }
            set
            {
                if (SetProperty(ref _sellQty3, value))
                {
                    RaisePropertyChanged("SellQty3ValueStr");
                }
            }
        }

        public string HighestPrice
        {
            get { return _highestPrice; }
            set
            {
                // HighestColor ranks this value, so it refreshes along with the formatted text.
                if (SetProperty(ref _highestPrice, value))
                {
                    RaisePropertyChanged("HighestColor");
                    RaisePropertyChanged("HighestPriceValueStr");
                }
            }
        }

        public string LowestPrice
        {
            get { return _lowestPrice; }
            set
            {
                if (SetProperty(ref _lowestPrice, value))
                {
                    RaisePropertyChanged("LowestColor");
                    RaisePropertyChanged("LowestPriceValueStr");
                }
            }
        }

        public string OpenPrice
        {
            get { return _openPrice; }
            set
            {
                if (SetProperty(ref _openPrice, value))
                {
                    RaisePropertyChanged("OpenColor");
                    RaisePropertyChanged("OpenPriceValueStr");
                }
            }
        }

        /// <summary>
        /// No formatted or derived property reads this value, so only its own change is raised.
        /// </summary>
        public string MaturityDate
        {
            get { return _maturityDate; }
            set
            {
                SetProperty(ref _maturityDate, value);
            }
        }

        public string OpenInterest
        {
            get { return _openInterest; }
            set
            {
                if (SetProperty(ref _openInterest, value))
                {
                    RaisePropertyChanged("OpenInterestValueStr");
                }
            }
        }

        public string ForeignBuy
        {
            get { return _foreignBuy; }
            set
            {
                if (SetProperty(ref _foreignBuy, value))
                {
                    RaisePropertyChanged("ForeignBuyValueStr");
                }
            }
        }

        public string ForeignSell
        {
            get { return _foreignSell; }
            set
            {
                if (SetProperty(ref _foreignSell, value))
                {
                    RaisePropertyChanged("ForeignSellValueStr");
                }
            }
        }

        /// <summary>
        /// Uses the same ordered ranking as ChangeColor, applied to the session high. Only the
        /// empty case differs: it returns ColorTextBlackGray instead of the reference color.
        /// </summary>
        public Color HighestColor
        {
            get
            {
                if (string.IsNullOrEmpty(_highestPrice)) return ColorConstants.ColorTextBlackGray;
                var higestPrice = NumberHelpers.ConvertToDouble(_highestPrice);
                if (higestPrice == 0.0) return ColorConstants.ColorRefPrice;
                if (higestPrice == NumberHelpers.ConvertToDouble(CeilingPrice)) return ColorConstants.ColorCeilPrice;
                if (higestPrice == NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorRefPrice;
                if (higestPrice == NumberHelpers.ConvertToDouble(FloorPrice)) return ColorConstants.ColorFloorPrice;
                if (higestPrice > NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorPriceUp;
                return higestPrice < NumberHelpers.ConvertToDouble(RefPrice) ? ColorConstants.ColorPriceDown : ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Same ranking for the session low. An empty low gives ColorBlack, and a zero low gives
        /// the reference color.
        /// </summary>
        public Color LowestColor
        {
            get
            {
                if (string.IsNullOrEmpty(_lowestPrice)) return ColorConstants.ColorBlack;
                var lowestPrice = NumberHelpers.ConvertToDouble(_lowestPrice);
                if (lowestPrice == 0.0) return ColorConstants.ColorRefPrice;
                if (lowestPrice == NumberHelpers.ConvertToDouble(CeilingPrice)) return ColorConstants.ColorCeilPrice;
                if (lowestPrice == NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorRefPrice;
                if (lowestPrice == NumberHelpers.ConvertToDouble(FloorPrice)) return ColorConstants.ColorFloorPrice;
                if (lowestPrice > NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorPriceUp;
                return lowestPrice < NumberHelpers.ConvertToDouble(RefPrice) ? ColorConstants.ColorPriceDown : ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Same ranking for the opening price. An empty value gives ColorBlack, and a zero value
        /// gives the reference color.
        /// </summary>
        public Color OpenColor
        {
            get
            {
                if (string.IsNullOrEmpty(_openPrice)) return ColorConstants.ColorBlack;
                var openPrice = NumberHelpers.ConvertToDouble(_openPrice);
                if (openPrice == 0.0) return ColorConstants.ColorRefPrice;
                if (openPrice == NumberHelpers.ConvertToDouble(CeilingPrice)) return ColorConstants.ColorCeilPrice;
                if (openPrice == NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorRefPrice;
                if (openPrice == NumberHelpers.ConvertToDouble(FloorPrice)) return ColorConstants.ColorFloorPrice;
                if (openPrice > NumberHelpers.ConvertToDouble(RefPrice)) return ColorConstants.ColorPriceUp;
                return openPrice < NumberHelpers.ConvertToDouble(RefPrice) ? ColorConstants.ColorPriceDown : ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// The getter never returns null or empty, because an unset or empty status reads as
        /// "CLOSED". The level-1 bid and ask text can display this status, which is why the setter
        /// re-announces both.
        /// </summary>
        public string MarketStatus
        {
            get
            {
                if (!string.IsNullOrEmpty(_marketStatus))
                {
                    return _marketStatus;
                }

                return "CLOSED";
            }
            set
            {
                if (SetProperty(ref _marketStatus, value))
                {
                    RaisePropertyChanged("BuyPrice1ValueStr");
                    RaisePropertyChanged("SellPrice1ValueStr");
                }
            }
        }

        /// <summary>
        /// Quantities use the same one-decimal format as prices. Removing ".0" turns whole numbers
        /// into plain integers, so "1500" becomes "1,500", while 12.5 keeps its decimal. Null or
        /// empty input gives an empty string, so the cell stays blank.
        /// </summary>
        public string SellQty1ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(SellQty1))
                {
                    return NumberHelpers.ConvertToDouble(SellQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";

            }
        }

        public string SellQty2ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(SellQty2))
                {
                    return NumberHelpers.ConvertToDouble(SellQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string SellQty3ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(SellQty3))
                {
                    return NumberHelpers.ConvertToDouble(SellQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string BuyQty1ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(BuyQty1))
                {
                    return NumberHelpers.ConvertToDouble(BuyQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string BuyQty2ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(BuyQty2))
                {
                    return NumberHelpers.ConvertToDouble(BuyQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string BuyQty3ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(BuyQty3))
                {
                    return NumberHelpers.ConvertToDouble(BuyQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Best ask text. It takes the status branch when the ask converts to zero, the level-1
        /// quantity is positive, and the status uppercased equals TradingConstants.AtoOrder or
        /// TradingConstants.AtcOrder. In that case the status string itself is shown, in its stored
        /// case. Otherwise the price is formatted like every other value.
        /// </summary>
        public string SellPrice1ValueStr
        {
            get
            {
                // MarketStatus never reads as empty because its getter substitutes "CLOSED".
                // Whether this branch is taken therefore rests on the comparison with the two
                // constants.
                if (NumberHelpers.ConvertToDouble(SellPrice1) == 0 && NumberHelpers.ConvertToDouble(SellQty1) > 0 && !string.IsNullOrEmpty(MarketStatus))
                {
                    if (MarketStatus.ToUpper().Equals(TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(TradingConstants.AtcOrder))
                    {
                        return MarketStatus;
                    }
                }

                // With no status match, an empty or null price gives a blank cell, and a stored
                // "0" is shown as "0" ("0.0" after formatting, then ".0" is removed).
                if (!string.IsNullOrEmpty(SellPrice1))
                {
                    return NumberHelpers.ConvertToDouble(SellPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string SellPrice2ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(SellPrice2))
                {
                    return NumberHelpers.ConvertToDouble(SellPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string SellPrice3ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(SellPrice3))
                {
                    return NumberHelpers.ConvertToDouble(SellPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Mirrors SellPrice1ValueStr for the best bid. The BuyQty1 and MarketStatus setters
        /// re-announce it because both feed the status branch.
        /// </summary>
        public string BuyPrice1ValueStr
        {
            get
            {
                if (NumberHelpers.ConvertToDouble(BuyPrice1) == 0 && NumberHelpers.ConvertToDouble(BuyQty1) > 0 && !string.IsNullOrEmpty(MarketStatus))
                {
                    if (MarketStatus.ToUpper().Equals(TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(TradingConstants.AtcOrder))
                    {
                        return MarketStatus;
                    }
                }

                if (!string.IsNullOrEmpty(BuyPrice1))
                {
                    return NumberHelpers.ConvertToDouble(BuyPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string BuyPrice2ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(BuyPrice2))
                {
                    return NumberHelpers.ConvertToDouble(BuyPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string BuyPrice3ValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(BuyPrice3))
                {
                    return NumberHelpers.ConvertToDouble(BuyPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// High, low and open text read the plain properties, which return the raw strings, so each
        /// value is converted and formatted only once here.
        /// </summary>
        public string HighestPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(HighestPrice))
                {
                    return NumberHelpers.ConvertToDouble(HighestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string LowestPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(LowestPrice))
                {
                    return NumberHelpers.ConvertToDouble(LowestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string OpenPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(OpenPrice))
                {
                    return NumberHelpers.ConvertToDouble(OpenPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Reads the MatchPrice getter, which is already formatted, rather than the raw field. The
        /// value therefore passes through NumberHelpers.ConvertToDouble a second time before being
        /// formatted again.
        /// </summary>
        public string MatchPriceValueStr
        {
            get
            {
                if (string.IsNullOrEmpty(MatchPrice))
                {
                    return "";
                }

                return NumberHelpers.ConvertToDouble(MatchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");

            }
        }

        public string MatchQtyValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(MatchQty))
                {
                    return NumberHelpers.ConvertToDouble(MatchQty).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Keeps one decimal before dropping ".0", so 12.5 shows as "12.5".
        /// StockPriceOverView.TotalQuantity rounds to a whole number instead.
        /// </summary>
        public string TotalQuantityValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(TotalQuantity))
                {
                    return NumberHelpers.ConvertToDouble(TotalQuantity).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string RefPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(RefPrice))
                {
                    return NumberHelpers.ConvertToDouble(RefPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string CeilingPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(CeilingPrice))
                {
                    return NumberHelpers.ConvertToDouble(CeilingPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string FloorPriceValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(FloorPrice))
                {
                    return NumberHelpers.ConvertToDouble(FloorPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string OpenInterestValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(OpenInterest))
                {
                    return NumberHelpers.ConvertToDouble(OpenInterest).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Foreign buy and sell volumes follow the same blank-when-empty rule and number format as
        /// the order book quantities.
        /// </summary>
        public string ForeignBuyValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(ForeignBuy))
                {
                    return NumberHelpers.ConvertToDouble(ForeignBuy).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        public string ForeignSellValueStr
        {
            get
            {
                if (!string.IsNullOrEmpty(ForeignSell))
                {
                    return NumberHelpers.ConvertToDouble(ForeignSell).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "");
                }

                return "";
            }
        }

        /// <summary>
        /// Direction glyph from the raw change value. It gives a down triangle for negative, an up
        /// triangle for positive, and a square for zero, null, or any text that fails to parse.
        /// </summary>
        public string StockIcon
        {
            get
            {
                try
                {
                    // Returning early on null keeps double.Parse from throwing for an unset
                    // change.
                    if (_changePrice == null)
                    {
                        return "■";
                    }

                    // double.Parse uses the current culture and throws on empty or non-numeric
                    // text. The catch reports the exception through CrashesHelper.TrackError and
                    // returns the square, so a bad value yields a neutral glyph instead of an
                    // exception in the getter.
                    if (double.Parse(_changePrice) < 0)
                    {
                        return "▼";
                    }
                    else if (double.Parse(_changePrice) > 0)
                    {
                        return "▲";
                    }

                    return "■";
                }
                catch (System.Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                    return "■";
                }


            }
        }
    }
}
