/*
 * Turns one instrument's quote into display text and colours for bindable rows in the watchlist,
 * overview and stock detail views. Raw values arrive as strings through the property setters. Each
 * setter stores its value with Prism's SetProperty and, only when the value actually changed,
 * raises change notifications for the formatted strings and colours computed from it. The getters
 * read the raw text back through NumberHelpers.ConvertToDouble, format it with the English
 * culture, and pick colours by comparing a price with the ceiling, reference and floor prices.
 * Each of the six order-book quantity setters also calls ProcessPercentData, which rewrites
 * BuyPercent, SellPercent and ProgressValue from the three buy and three sell levels. The level 1
 * price text and its colour also depend on MarketStatus, whose setter stores the closed status in
 * place of empty input.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;
using GalraVo.Helpers;
using GalraVo.Configurations;

namespace GalraVo.Models
{
    public partial class StockPriceWatchlist : BindableBase
    {
        /// <summary>
        /// Splits the combined quantity of the three buy and three sell levels into percentages for
        /// the pressure bar. Each quantity setter calls this, so the split is recomputed on every
        /// level change.
        /// </summary>
        public void ProcessPercentData()
        {
            // With no stock code, the row shows an even split instead of reading quantities.
            if (string.IsNullOrEmpty(StockCode))
            {
                // The bar value and both labels are set together, so the bar and its text agree on
                // an even split for a row without a code. Each assignment goes through its
                // property setter, so bindings are notified only if the previous split was
                // different.
                BuyPercent = "50%";
                SellPercent = "50%";
                ProgressValue = 50;
                return;
            }
            // Each side adds its three level quantities as numbers. For example, buy quantities
            // "100", "200" and "0" give a buy total of 300, whatever the prices at those levels
            // are.
            var totalBuy = NumberHelpers.ConvertToDouble(BuyQty1) + NumberHelpers.ConvertToDouble(BuyQty2) + NumberHelpers.ConvertToDouble(BuyQty3);
            // The sell side is summed the same way, so the ratio below compares whole sides of the
            // book, not single levels. For example, sell quantities "50", "50" and "0" give 100,
            // which against a buy total of 300 leads to a 75% buy share.
            var totalSell = NumberHelpers.ConvertToDouble(SellQty1) + NumberHelpers.ConvertToDouble(SellQty2) + NumberHelpers.ConvertToDouble(SellQty3);

            // Equal totals, including both sides at zero, give an even split. This also keeps the
            // division below from running with a zero denominator.
            if (totalBuy == totalSell)
            {
                // For example, a buy total of 300 against a sell total of 300 lands here and shows
                // 50% on both sides, the same display as a row without a stock code.
                BuyPercent = "50%";
                SellPercent = "50%";
                ProgressValue = 50;
                return;
            }

            // The buy share is taken as a percentage rounded to two places, for example buy 300
            // and sell 100 give 300 / 400 = 0.75, so 75.
            ProgressValue = Math.Round(double.Parse((totalBuy / (totalBuy + totalSell)).ToString())*100,2);
            // Formats with "f2" in the English culture, then drops a whole ".00". For example 75
            // becomes "75%", 33.33 stays "33.33%", and 62.5 stays "62.50%".
            BuyPercent = ProgressValue.ToString("f2", AppSettings.EnglishCultureInfo).Replace(".00","") + "%";
            // The sell share is always the remainder of the rounded buy share, so the two labels
            // add up to 100. For example 33.33 buy gives 66.67 sell.
            SellPercent = (100 - ProgressValue).ToString("f2", AppSettings.EnglishCultureInfo).Replace(".00", "") + "%";
        }

        /// <summary>
        /// Backing values are kept exactly as they were set, before any formatting. The public
        /// getters and the computed strings format them again on every read, so the stored text
        /// itself is never changed by reading.
        /// </summary>
        private string _matchPrice;
        private string _stockCode;
        private string _diff;
        private string _totalQuantity;
        private string _refPrice;
        private string _ceilingPrice;
        private string _floorPrice;
        private string _changePctPrice;
        /// <summary>
        /// The best three bid and ask prices per side. Level 1 alone can be replaced by the session
        /// status text in BuyPrice1ValueStr and SellPrice1ValueStr, so it has extra dependants that
        /// levels 2 and 3 do not have.
        /// </summary>
        private string _buyPrice1;
        private string _buyPrice2;
        private string _buyPrice3;
        private string _sellPrice1;
        private string _sellPrice2;
        private string _sellPrice3;
        /// <summary>
        /// The three order-book quantities per side. Each one feeds its own formatted strings and
        /// also both totals in ProcessPercentData, so changing any one of them can move the
        /// pressure bar.
        /// </summary>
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
        private string _changePrice;
        /// <summary>
        /// Separate change values for the watchlist and for the place views. Each is set and
        /// formatted on its own, and setting one never updates ChangePrice or the other copy.
        /// </summary>
        private string _changePriceWatchlist;
        private string _changePricePlace;
        /// <summary>
        /// Written only through the MarketStatus setter, so after any assignment it holds either
        /// the given text or the closed status. It stays null until the setter first runs.
        /// </summary>
        private string _marketStatus;
        private string _changePricePct;
        private string _changePricePctPlace;
        /// <summary>
        /// These three are outputs of ProcessPercentData, not values from the feed. Setting them
        /// from outside is overwritten by the next quantity change.
        /// </summary>
        private string _buyPercent;
        private string _sellPercent;
        /// <summary>
        /// Holds the buy share as a percentage, not a fraction, so 75 means three quarters of the
        /// combined quantity rests on the buy side.
        /// </summary>
        private double _progressValue;

        /// <summary>
        /// ProcessPercentData checks this code before reading any quantities, and while it is empty
        /// the split stays at 50%. This setter does not rerun the split. A code set after the
        /// quantities therefore leaves the last computed split in place until a quantity changes.
        /// </summary>
        public string StockCode
        {
            get => _stockCode;
            set => SetProperty(ref _stockCode, value);
        }

        /// <summary>
        /// Written by ProcessPercentData as a number followed by "%". Whole values carry no
        /// decimals and all others carry two, for example "75%" or "62.50%".
        /// </summary>
        public string BuyPercent
        {
            get => _buyPercent;
            set => SetProperty(ref _buyPercent, value);
        }

        public string SellPercent
        {
            get => _sellPercent;
            set => SetProperty(ref _sellPercent, value);
        }

        /// <summary>
        /// The pressure bar value. In the main path of ProcessPercentData it is written before the
        /// two labels, because both labels are formatted from this rounded value.
        /// </summary>
        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

        /// <summary>
        /// The getter returns formatted text, while the colour getters read the raw _matchPrice
        /// field. A raw "1234.5" is therefore compared as a number even though readers of
        /// MatchPrice see "1,234.5". The formatted strings below reformat this getter's output, not
        /// the raw field.
        /// </summary>
        public string MatchPrice
        {
            // Formats with a thousands separator and one decimal, then drops ".0". For example
            // "1234" becomes "1,234.0" and then "1,234", while "1234.5" stays "1,234.5". Empty or
            // literal "0" input shows "0".
            get => !string.IsNullOrEmpty(_matchPrice) && !_matchPrice.Equals("0") ? NumberHelpers.ConvertToDouble(_matchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";
            set 
            { 
                // The colours and display strings are computed from the match price, so bindings
                // to them are refreshed only when the value actually changes.
                if(SetProperty(ref _matchPrice, value))
                {
                    // These notifications use plain string names. Renaming any dependent property
                    // means changing the matching string here as well, or its binding stops
                    // refreshing. ChangeColor1 is included because its floor-to-reference band
                    // test reads the match price too.
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("ChangeColorPlace");
                    RaisePropertyChanged("ChangeColorOverview");
                    RaisePropertyChanged("ChangeColor1");
                    // Both formatted match strings are raised after SetProperty has stored the new
                    // value, so a binding that re-reads them sees the new price and not the old
                    // one.
                    RaisePropertyChanged("MatchPriceValueStr");
                    RaisePropertyChanged("MatchPriceValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// The quantity is stored as given. Only MatchQtyValueStr formats it, and that string shows
        /// blank rather than "0" when the quantity is empty or zero.
        /// </summary>
        public string MatchQty
        {
            get => _matchQty;
            set
            {
                if (SetProperty(ref _matchQty, value))
                {
                    RaisePropertyChanged("MatchQtyValueStr");
                }
            }
        }

        /// <summary>
        /// Because an empty value reads back as "0", StockIcon sees a zero change for a missing
        /// value and shows the neutral square with the reference colour.
        /// </summary>
        public string ChangePrice {
            // Empty or null input is shown as "0". Other values pass through unformatted.
            get => !string.IsNullOrEmpty(_changePrice) && !_changePrice.Equals("0") ? _changePrice : "0";
            // StockIcon reads ChangePrice, and its getter also writes ColorIcon. Raising StockIcon
            // here therefore makes bindings recompute both the arrow and its colour from the new
            // change.
            set 
            {
                if(SetProperty(ref _changePrice, value))
                {
                    RaisePropertyChanged("StockIcon");
                }
            }
        }

        /// <summary>
        /// This watchlist copy is stored apart from ChangePrice, and setting one does not update
        /// the other. An empty or zero value reads back blank here, where ChangePrice would read
        /// "0".
        /// </summary>
        public string ChangePriceWatchlist
        {
            // Unlike ChangePrice, an empty or zero value shows as blank in the watchlist.
            get => !string.IsNullOrEmpty(_changePriceWatchlist) && !_changePriceWatchlist.Equals("0") ? _changePriceWatchlist : "";
            set
            {
                // On a real change this setter raises StockIcon. That re-runs its getter, which
                // recomputes the arrow and ColorIcon from ChangePrice.
                if (SetProperty(ref _changePriceWatchlist, value))
                {
                    RaisePropertyChanged("StockIcon");
                }
            }
        }
        /// <summary>
        /// For example, a raw "1.25" reads back as "1.25%", and "0" or empty reads back blank. No
        /// "+" sign is added, unlike ChangePricePctPlace and ChangePricePlace.
        /// </summary>
        public string ChangePctPrice { 
            // Appends "%" only to a non-empty, non-"0" value. Otherwise the result is blank.
            get => !string.IsNullOrEmpty(_changePctPrice) && !_changePctPrice.Equals("0") ? _changePctPrice + "%" : ""; 
            set => SetProperty(ref _changePctPrice, value); 
        }

        /// <summary>
        /// Adds a leading "+" to positive values that lack one. Any value that converts to zero is
        /// shown as "0".
        /// </summary>
        public string ChangePricePctPlace {
            // The raw text is converted once, and the result is chosen from the number while the
            // original text is kept. For example, "1.5" reads back as "+1.5", "+1.5" stays as it
            // is, and "-1.5" passes through unchanged.
            get
            {
                double value = NumberHelpers.ConvertToDouble(_changePricePctPlace);
                if (value > 0 && !_changePricePctPlace.Contains("+"))
                {
                    return "+" + _changePricePctPlace;
                }
                if (value == 0)
                {
                    return "0";
                }
                return _changePricePctPlace;
            }
            set => SetProperty(ref _changePricePctPlace, value); 
        }

        /// <summary>
        /// The same sign rules apply as in ChangePricePctPlace. For example, "2" reads back as
        /// "+2", "+2" stays "+2", "-2" stays "-2", and a value that converts to zero reads "0".
        /// </summary>
        public string ChangePricePlace
        {
            get 
            {
                double value = NumberHelpers.ConvertToDouble(_changePricePlace);
                // The Contains check prevents a double sign when the feed already sends "+".
                if (value > 0 && !_changePricePlace.Contains("+"))
                {
                    return "+" + _changePricePlace;
                }
                if (value == 0)
                {
                    return "0";
                }
                return _changePricePlace;
            }
            set
            {
                // StockIconPlace reads the raw backing field, so it is refreshed from here.
                if(SetProperty(ref _changePricePlace, value)) 
                {
                    RaisePropertyChanged("StockIconPlace");
                }
            }
        }

        /// <summary>
        /// Stored and notified as given, with no formatting and no dependent properties raised.
        /// </summary>
        public string Diff
        {
            get => _diff;
            set => SetProperty(ref _diff, value);
        }

        public string TotalQuantity {
            // An empty total is shown as "0", so the formatted variants below never see null from
            // this getter.
            get => string.IsNullOrEmpty(_totalQuantity) ? "0" : _totalQuantity;
            set 
            { 
                if(SetProperty(ref _totalQuantity, value))
                {
                    // Both formatted totals read the TotalQuantity getter and so pick up its "0"
                    // fallback. The watchlist string still shows blank, because it treats "0" as
                    // no value. For example, "2500000" becomes "2,500,000" in both strings.
                    RaisePropertyChanged("TotalQuantityValueStr");
                    RaisePropertyChanged("TotalQuantityValueStrWatchlist");
                }
            }
        }
        /// <summary>
        /// Picks a colour for the match price relative to ceiling, reference and floor. The
        /// equality checks come before the above/below checks, so a price sitting on the ceiling or
        /// floor gets that colour instead of plain up or down.
        /// </summary>
        public Color ChangeColorOverview
        {
            get
            {
                // With no match price, the overview uses black, while the other match colours use
                // the reference colour.
                if (string.IsNullOrEmpty(_matchPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                // The match price is converted once, and each bound is converted again from its
                // getter at every comparison. For example, with reference 10, ceiling 11 and floor
                // 9, a match of 11 gives the ceiling colour, 10.5 gives up, 9.5 gives down and 9
                // gives the floor colour.
                var matchPrice = NumberHelpers.ConvertToDouble(_matchPrice);

                // A zero match price takes the reference colour before any comparison, so an
                // untraded row is never coloured as down.
                if (matchPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                // The up and down tests run only after the three equality tests have failed, so a
                // price reaching them lies away from every bound and is judged against the
                // reference alone.
                if (matchPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (matchPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                // The reference colour is the fallback when none of the comparisons above held.
                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Same ordering as ChangeColorOverview, using the watchlist palette.
        /// </summary>
        public Color ChangeColor
        {
            get
            {
                // An empty match price takes the watchlist reference colour here, where
                // ChangeColorOverview returns black. A row with no trade therefore looks the same
                // as one at the reference.
                if (string.IsNullOrEmpty(_matchPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                var matchPrice = NumberHelpers.ConvertToDouble(_matchPrice);

                if (matchPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                // For example, with a ceiling of "11" and a match of "11", this returns the
                // watchlist ceiling colour before the greater-than-reference test can mark the
                // price as up.
                if (matchPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }
                
                if (matchPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }
                
                // For example, with a floor of 9, a reference of 10 and a match of 9, the price is
                // coloured as floor rather than down, because this test runs before the less-than
                // test.
                if (matchPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (matchPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (matchPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        /// <summary>
        /// Same rules as ChangeColorOverview, except that an empty price also gets the reference
        /// colour.
        /// </summary>
        public Color ChangeColorPlace
        {
            get
            {
                // This branch is the only place where ChangeColorPlace differs from
                // ChangeColorOverview. Both use the same non-watchlist palette for every
                // comparison that follows.
                if (string.IsNullOrEmpty(_matchPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                var matchPrice = NumberHelpers.ConvertToDouble(_matchPrice);

                if (matchPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (matchPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (matchPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (matchPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Gives white only when the match price lies strictly between floor and reference. Every
        /// other case, including exactly on either bound, gives black.
        /// </summary>
        public Color ChangeColor1
        {
            get
            {
                // An empty price is black here. There is no zero check, so a "0" price falls
                // through to the band test, and with a positive floor it is black as well, because
                // zero is not above the floor.
                if (string.IsNullOrEmpty(_matchPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var matchPrice = NumberHelpers.ConvertToDouble(_matchPrice);

                // For example, with reference 10 and floor 9, a match of 9.5 gives white, while 11
                // or 8 gives black.
                if (matchPrice < NumberHelpers.ConvertToDouble(RefPrice) && matchPrice > NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWhite;
                }       
                               
                return AppConstants.ColorConstants.ColorBlack;
            }
        }

        /// <summary>
        /// Reference, ceiling and floor feed every price colour. The setters refresh the match
        /// colours, but the level colours are refreshed only by their own price and quantity
        /// setters.
        /// </summary>
        public string RefPrice {
            get => _refPrice;
            set
            {
                if (SetProperty(ref _refPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("ChangeColorPlace");
                    RaisePropertyChanged("ChangeColorOverview");
                    RaisePropertyChanged("ChangeColor1");
                    // RefPriceValueStr reads this getter, so it is raised together with the four
                    // match colours whose comparisons use the reference.
                    RaisePropertyChanged("RefPriceValueStr");
                }
            }
        }

        /// <summary>
        /// Moving the ceiling can change a match price that now equals it from the up colour to the
        /// ceiling colour, which is why the match colours are raised. The order-book and high, low
        /// and open colours are not raised from here.
        /// </summary>
        public string CeilingPrice {
            get => _ceilingPrice;
            set
            {
                if (SetProperty(ref _ceilingPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("ChangeColorPlace");
                    RaisePropertyChanged("ChangeColorOverview");
                    RaisePropertyChanged("ChangeColor1");
                    RaisePropertyChanged("CeilingPriceValueStr");
                }
            }
        }

        /// <summary>
        /// Moving the floor can turn a match price from down to floor-coloured, and it can move it
        /// into or out of the ChangeColor1 band, so all four match colours are raised.
        /// </summary>
        public string FloorPrice {
            get => _floorPrice;
            set
            {
                if (SetProperty(ref _floorPrice, value))
                {
                    RaisePropertyChanged("ChangeColor");
                    RaisePropertyChanged("ChangeColorPlace");
                    RaisePropertyChanged("ChangeColorOverview");
                    RaisePropertyChanged("ChangeColor1");
                    RaisePropertyChanged("FloorPriceValueStr");
                }
            }
        }

        /// <summary>
        /// A bid price change refreshes only the level 1 colour and text. The match colours compare
        /// the match price, not bid prices, so they are not raised.
        /// </summary>
        public string BuyPrice1
        {
            get => _buyPrice1;
            set 
            { 
                if(SetProperty(ref _buyPrice1, value))
                {
                    RaisePropertyChanged("BuyColor1");
                    // BuyPrice1ValueStr can switch between a number and the session status when
                    // the price moves to or from zero, so both formats of the level 1 text are
                    // raised with the colour.
                    RaisePropertyChanged("BuyPrice1ValueStr");
                    RaisePropertyChanged("BuyPrice1ValueStrWatchlist");
                }
            } 
        }
        
        /// <summary>
        /// Levels 2 and 3 never show a status. Their setters raise only the colour and the two
        /// plain number strings for that level.
        /// </summary>
        public string BuyPrice2 
        { 
            get => _buyPrice2;
            set
            {
                if (SetProperty(ref _buyPrice2, value))
                {
                    RaisePropertyChanged("BuyColor2");
                    RaisePropertyChanged("BuyPrice2ValueStr");
                    RaisePropertyChanged("BuyPrice2ValueStrWatchlist");
                }
            }
        }

        public string BuyPrice3 
        { 
            get => _buyPrice3;
            set 
            { 
                if(SetProperty(ref _buyPrice3, value))
                {
                    RaisePropertyChanged("BuyColor3");
                    RaisePropertyChanged("BuyPrice3ValueStr");
                    RaisePropertyChanged("BuyPrice3ValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// Mirrors BuyPrice1 for the best ask. The colour and both level 1 strings are raised
        /// because the status swap depends on this price.
        /// </summary>
        public string SellPrice1 
        {
            get => _sellPrice1;
            set 
            { 
                if(SetProperty(ref _sellPrice1, value))
                {
                    RaisePropertyChanged("SellColor1");
                    RaisePropertyChanged("SellPrice1ValueStr");
                    RaisePropertyChanged("SellPrice1ValueStrWatchlist");
                }
            } 
        }
        /// <summary>
        /// The level 2 ask raises only its own colour and strings. Its quantity is handled
        /// separately by SellQty2.
        /// </summary>
        public string SellPrice2 
        {
            get => _sellPrice2;
            set
            {
                if (SetProperty(ref _sellPrice2, value))
                {
                    RaisePropertyChanged("SellColor2");
                    RaisePropertyChanged("SellPrice2ValueStr");
                    RaisePropertyChanged("SellPrice2ValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// The level 3 ask follows the same pattern as level 2, with no status handling.
        /// </summary>
        public string SellPrice3 
        {
            get => _sellPrice3;
            set
            {
                if (SetProperty(ref _sellPrice3, value))
                {
                    RaisePropertyChanged("SellColor3");
                    RaisePropertyChanged("SellPrice3ValueStr");
                    RaisePropertyChanged("SellPrice3ValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// Level 1 price text depends on the level 1 quantity (see BuyPrice1ValueStr), so the price
        /// strings are re-raised here too.
        /// </summary>
        public string BuyQty1
        {
            get => _buyQty1;
            set
            {
                if (SetProperty(ref _buyQty1, value))
                {
                    // Recomputes the pressure split before notifying, so the percentages are
                    // current when the bindings refresh.
                    ProcessPercentData();
                    // BuyColor1 is raised from the quantity setter because its status check reads
                    // BuyPrice1ValueStr, which depends on this quantity as well as on the price.
                    RaisePropertyChanged("BuyColor1");
                    RaisePropertyChanged("BuyQty1ValueStr");
                    RaisePropertyChanged("BuyQty1ValueStrWatchlist");
                    RaisePropertyChanged("BuyPrice1ValueStr");
                    RaisePropertyChanged("BuyPrice1ValueStrWatchlist");
                }
            }
        }
        
        /// <summary>
        /// The level 2 quantity takes part in the pressure split, but the level 2 price text does
        /// not read it, so the price strings are not raised here.
        /// </summary>
        public string BuyQty2 
        {
            get => _buyQty2;
            set
            {
                if (SetProperty(ref _buyQty2, value))
                {
                    // The split is recomputed even when only a deeper level changes, since all
                    // three levels count toward each side's total.
                    ProcessPercentData();
                    RaisePropertyChanged("BuyColor2");
                    RaisePropertyChanged("BuyQty2ValueStr");
                    RaisePropertyChanged("BuyQty2ValueStrWatchlist");
                }
            }
        }

        public string BuyQty3 
        {
            get => _buyQty3;
            set
            {
                if (SetProperty(ref _buyQty3, value))
                {
                    ProcessPercentData();
                    RaisePropertyChanged("BuyColor3");
                    RaisePropertyChanged("BuyQty3ValueStr");
                    RaisePropertyChanged("BuyQty3ValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// Like BuyQty1, the level 1 sell price text depends on this quantity.
        /// </summary>
        public string SellQty1 
        {
            get => _sellQty1;
            set
            {
                if (SetProperty(ref _sellQty1, value))
                {
                    // The split is recomputed before the notifications, in the same order as the
                    // buy setters. BuyPercent, SellPercent and ProgressValue are therefore already
                    // current when these bindings refresh.
                    ProcessPercentData();
                    RaisePropertyChanged("SellColor1");
                    RaisePropertyChanged("SellQty1ValueStr");
                    RaisePropertyChanged("SellQty1ValueStrWatchlist");
                    RaisePropertyChanged("SellPrice1ValueStr");
                    RaisePropertyChanged("SellPrice1ValueStrWatchlist");
                }
            }
        }
        
        /// <summary>
        /// Like BuyQty2, only the split and the level's own strings and colour depend on this
        /// value.
        /// </summary>
        public string SellQty2 
        {
            get => _sellQty2;
            set
            {
                if (SetProperty(ref _sellQty2, value))
                {
                    ProcessPercentData();
                    RaisePropertyChanged("SellColor2");
                    RaisePropertyChanged("SellQty2ValueStr");
                    RaisePropertyChanged("SellQty2ValueStrWatchlist");
                }
            }
        }

        public string SellQty3 
        {
            get => _sellQty3;
            set
            {
                if (SetProperty(ref _sellQty3, value))
                {
                    ProcessPercentData();
                    RaisePropertyChanged("SellColor3");
                    RaisePropertyChanged("SellQty3ValueStr");
                    RaisePropertyChanged("SellQty3ValueStrWatchlist");
                }
            }
        }
        /// <summary>
        /// An empty value is exposed as "0", while the colour getters test the raw field. So an
        /// empty price is black, but a "0" price gets the reference colour.
        /// </summary>
        public string HighestPrice
        {
            // For example, a null field reads back as "0", so HighestPriceValueStr shows "0" and
            // the watchlist string shows blank. HighestColor still sees the raw null.
            get => string.IsNullOrEmpty(_highestPrice) ? "0" : _highestPrice;
            set 
            {
                if (SetProperty(ref _highestPrice, value))
                {
                    // Two colour families depend on the high: the watchlist and place colours, and
                    // HighestPriceStockDetail for the detail view. All of them are raised together
                    // with both strings.
                    RaisePropertyChanged("HighestColor");
                    RaisePropertyChanged("HighestColorPlace");
                    RaisePropertyChanged("HighestPriceValueStr");
                    RaisePropertyChanged("HighestPriceValueStrWatchlist");
                    RaisePropertyChanged("HighestPriceStockDetail");
                }
            }
        }

        public string LowestPrice
        {
            // An empty low reads back as "0", in the same way as HighestPrice. Its dependent
            // colours and strings are raised on each change, including LowestColorStockDetail.
            get => string.IsNullOrEmpty(_lowestPrice) ? "0" : _lowestPrice;
            set 
            {
                if (SetProperty(ref _lowestPrice, value))
                {
                    RaisePropertyChanged("LowestColor");
                    RaisePropertyChanged("LowestColorPlace");
                    RaisePropertyChanged("LowestPriceValueStr");
                    RaisePropertyChanged("LowestPriceValueStrWatchlist");
                    RaisePropertyChanged("LowestColorStockDetail");
                }
            }
        }

        public string OpenPrice
        {
            // An empty open reads back as "0", and OpenColorStockDetail is raised together with
            // the watchlist and place colours.
            get => string.IsNullOrEmpty(_openPrice) ? "0" : _openPrice;
            set 
            {
                if (SetProperty(ref _openPrice, value))
                {
                    RaisePropertyChanged("OpenColor");
                    RaisePropertyChanged("OpenColorPlace");
                    RaisePropertyChanged("OpenPriceValueStr");
                    RaisePropertyChanged("OpenPriceValueStrWatchlist");
                    RaisePropertyChanged("OpenColorStockDetail");
                }
            }
        }

        /// <summary>
        /// Stored and notified as given. No string or colour in this class is derived from it.
        /// </summary>
        public string MaturityDate
        {
            get => _maturityDate;
            set => SetProperty(ref _maturityDate, value);
        }

        public string OpenInterest
        {
            // An empty value reads back as "0". OpenInterestValueStr then shows "0", while the
            // watchlist variant shows blank.
            get => string.IsNullOrEmpty(_openInterest) ? "0" : _openInterest;
            set
            {
                if (SetProperty(ref _openInterest, value))
                {
                    RaisePropertyChanged("OpenInterestValueStr");
                    RaisePropertyChanged("OpenInterestValueStrWatchlist");
                }
            }
        }

        /// <summary>
        /// Unlike most other values, the getter returns null or empty text as stored. Only
        /// ForeignBuyValueStr turns that into a blank display.
        /// </summary>
        public string ForeignBuy
        {
            get => _foreignBuy;
            set
            {
                if(SetProperty(ref _foreignBuy, value))
                {
                    RaisePropertyChanged("ForeignBuyValueStr");
                }
            }
        }

        /// <summary>
        /// Same handling as ForeignBuy. Only ForeignSellValueStr depends on it.
        /// </summary>
        public string ForeignSell
        {
            get => _foreignSell;
            set
            {
                if (SetProperty(ref _foreignSell, value))
                {
                    RaisePropertyChanged("ForeignSellValueStr");
                }
            }
        }

        /// <summary>
        /// Colours the best bid against ceiling, reference and floor, in the same order as
        /// ChangeColor.
        /// </summary>
        public Color BuyColor1
        {
            get
            {
                // An empty raw price is black before the status check runs, so the status text is
                // white only when the field holds some value such as "0". The status comparison
                // below is exact, so it matches only when the stored status has the same case as
                // the constant, whereas BuyPrice1ValueStr compares upper-cased.
                if (string.IsNullOrEmpty(_buyPrice1))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                // When the price text has been replaced by the ATO or ATC status, it is shown in
                // white instead of a price-level colour.
                if (BuyPrice1ValueStr.Equals(AppConstants.TradingConstants.AtoOrder) || BuyPrice1ValueStr.Equals(AppConstants.TradingConstants.AtcOrder))
                {
                    return AppConstants.ColorConstants.ColorWhite;
                }

                // For example, with reference 10, ceiling 11 and floor 9, a bid of 10.5 is up, 11
                // takes the ceiling colour, 9 the floor colour, and a non-status 0 the reference
                // colour.
                var buyPrice1 = NumberHelpers.ConvertToDouble(_buyPrice1);

                if (buyPrice1 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice1 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (buyPrice1 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice1 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (buyPrice1 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (buyPrice1 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color BuyColor2
        {
            get
            {
                // Levels 2 and 3 have no status check. A non-empty price that converts to zero
                // takes the reference colour.
                if (string.IsNullOrEmpty(_buyPrice2))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var buyPrice2 = NumberHelpers.ConvertToDouble(_buyPrice2);

                // The zero check comes before the bound tests, so an empty level written as "0" is
                // never shown as down against a positive reference.
                if (buyPrice2 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice2 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (buyPrice2 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice2 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (buyPrice2 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (buyPrice2 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color BuyColor3
        {
            get
            {
                // Follows BuyColor2 with the level 3 bid. The watchlist palette is used
                // throughout.
                if (string.IsNullOrEmpty(_buyPrice3))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var buyPrice3 = NumberHelpers.ConvertToDouble(_buyPrice3);

                if (buyPrice3 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice3 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (buyPrice3 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (buyPrice3 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (buyPrice3 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (buyPrice3 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }
        
        public Color SellColor1
        {
            get
            {
                // As in BuyColor1, an empty raw ask is black before any status or price check.
                if (string.IsNullOrEmpty(_sellPrice1))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                // Only the ATC comparison upper-cases the text, so the two checks here differ from
                // the ones in BuyColor1.
                if (SellPrice1ValueStr.ToUpper().Equals(AppConstants.TradingConstants.AtcOrder) || SellPrice1ValueStr.Equals(AppConstants.TradingConstants.AtoOrder))
                {
                    return AppConstants.ColorConstants.ColorWhite;
                }

                // From here the rules match BuyColor1. For example, with reference 10 and floor 9,
                // an ask of 9.5 gives the watchlist down colour.
                var sellPrice1 = NumberHelpers.ConvertToDouble(_sellPrice1);

                if (sellPrice1 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice1 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (sellPrice1 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice1 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (sellPrice1 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (sellPrice1 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color SellColor2
        {
            get
            {
                // Follows BuyColor2 for the level 2 ask, with no status handling.
                if (string.IsNullOrEmpty(_sellPrice2))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var sellPrice2 = NumberHelpers.ConvertToDouble(_sellPrice2);

                if (sellPrice2 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice2 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (sellPrice2 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice2 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (sellPrice2 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (sellPrice2 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color SellColor3
        {
            get
            {
                // Follows BuyColor2 for the level 3 ask.
                if (string.IsNullOrEmpty(_sellPrice3))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var sellPrice3 = NumberHelpers.ConvertToDouble(_sellPrice3);

                if (sellPrice3 == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice3 == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (sellPrice3 == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (sellPrice3 == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (sellPrice3 > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (sellPrice3 < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color HighestColor
        {
            get
            {
                if (string.IsNullOrEmpty(_highestPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var highestPrice = NumberHelpers.ConvertToDouble(_highestPrice);

                if (highestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                // For example, a high equal to the ceiling takes the ceiling colour even though it
                // is also above the reference, because this equality test runs before the up test.
                if (highestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (highestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (highestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }
        
        public Color LowestColor
        {
            get
            {
                // For example, with floor 9 and reference 10, a low of 9 takes the floor colour,
                // not the down colour.
                if (string.IsNullOrEmpty(_lowestPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var lowestPrice = NumberHelpers.ConvertToDouble(_lowestPrice);

                if (lowestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (lowestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (lowestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        public Color OpenColor
        {
            get
            {
                // For example, with reference 10, ceiling 11 and floor 9, an open of 10 takes the
                // reference colour, 10.2 the up colour, and 9.5 the down colour.
                if (string.IsNullOrEmpty(_openPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var openPrice = NumberHelpers.ConvertToDouble(_openPrice);

                if (openPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistCeil;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistRef;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistFloor;
                }

                if (openPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistUp;
                }

                if (openPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorWatchlistDown;
                }

                return AppConstants.ColorConstants.ColorWatchlistRef;
            }
        }

        /// <summary>
        /// Unlike HighestColor, this reads the formatted display string rather than the raw field,
        /// and it uses the non-watchlist palette.
        /// </summary>
        public Color HighestColorPlace
        {
            get
            {
                // HighestPriceValueStr yields "0" for empty input, so in practice this branch is
                // reached only through that formatting.
                if (string.IsNullOrEmpty(HighestPriceValueStr))
                {
                    // This branch returns the grey-black text colour, while the matching branches
                    // in LowestColorPlace and OpenColorPlace return plain black.
                    return AppConstants.ColorConstants.ColorTextBlackGray;
                }

                var highestPrice = NumberHelpers.ConvertToDouble(HighestPriceValueStr);

                if (highestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (highestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (highestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        public Color LowestColorPlace
        {
            get
            {
                // LowestPriceValueStr is "0" when the low is empty, so an empty low takes the
                // reference colour through the zero check below, not black.
                if (string.IsNullOrEmpty(LowestPriceValueStr))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var lowestPrice = NumberHelpers.ConvertToDouble(LowestPriceValueStr);

                if (lowestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (lowestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (lowestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        public Color OpenColorPlace
        {
            get
            {
                // Same flow as LowestColorPlace, for the open price. An empty open reaches the
                // zero check through the "0" text.
                if (string.IsNullOrEmpty(OpenPriceValueStr))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var openPrice = NumberHelpers.ConvertToDouble(OpenPriceValueStr);

                if (openPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (openPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (openPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }
        
        /// <summary>
        /// An empty or null status is stored as the closed status, so readers see the closed status
        /// instead of empty.
        /// </summary>
        public string MarketStatus
        {
            get => _marketStatus;
            set
            {
                // No other notification is raised here. The level 1 price strings and colours
                // therefore show a new status only when a level 1 price or quantity setter next
                // raises them.
                if (string.IsNullOrEmpty(value))
                {
                    // SetProperty compares with the stored value, so repeated empty input after
                    // the status has already been set to closed raises no change.
                    SetProperty(ref _marketStatus, AppConstants.TradingConstants.ClosedOrder);
                }
                else
                {
                    SetProperty(ref _marketStatus, value);
                }
            }
        }

        /// <summary>
        /// The non-watchlist quantity strings show "0" when empty. The watchlist variants below
        /// show blank instead.
        /// </summary>
        public string SellQty1ValueStr => !string.IsNullOrEmpty(SellQty1) && !SellQty1.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// For example, "1500" gives "1,500" and "1500.26" gives "1,500.3", since N1 keeps one
        /// rounded decimal. A value such as "12.04" becomes "12.0" and then "12".
        /// </summary>
        public string SellQty2ValueStr => !string.IsNullOrEmpty(SellQty2) && !SellQty2.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string SellQty3ValueStr => !string.IsNullOrEmpty(SellQty3) && !SellQty3.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string BuyQty1ValueStr => !string.IsNullOrEmpty(BuyQty1) && !BuyQty1.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string BuyQty2ValueStr => !string.IsNullOrEmpty(BuyQty2) && !BuyQty2.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string BuyQty3ValueStr => !string.IsNullOrEmpty(BuyQty3) && !BuyQty3.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// The watchlist forms differ from the strings above only in returning blank, not "0", for
        /// empty or "0" input.
        /// </summary>
        public string SellQty1ValueStrWatchlist => !string.IsNullOrEmpty(SellQty1) && !SellQty1.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string SellQty2ValueStrWatchlist => !string.IsNullOrEmpty(SellQty2) && !SellQty2.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string SellQty3ValueStrWatchlist => !string.IsNullOrEmpty(SellQty3) && !SellQty3.Equals("0") ? NumberHelpers.ConvertToDouble(SellQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string BuyQty1ValueStrWatchlist => !string.IsNullOrEmpty(BuyQty1) && !BuyQty1.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string BuyQty2ValueStrWatchlist => !string.IsNullOrEmpty(BuyQty2) && !BuyQty2.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string BuyQty3ValueStrWatchlist => !string.IsNullOrEmpty(BuyQty3) && !BuyQty3.Equals("0") ? NumberHelpers.ConvertToDouble(BuyQty3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// During ATO or ATC sessions, a zero price with a positive quantity at level 1 is an order
        /// at the session price. The status text is shown in place of the price.
        /// </summary>
        public string SellPrice1ValueStr
        {
            // For example, with MarketStatus equal to the AtoOrder constant, SellPrice1 "0" and
            // SellQty1 "500", the text is the status. With SellQty1 "0", it falls through and
            // shows "0".
            get
            {
                // The status is compared upper-cased, but it is returned as stored.
                if (NumberHelpers.ConvertToDouble(SellPrice1) == 0 && NumberHelpers.ConvertToDouble(SellQty1) > 0 && !string.IsNullOrEmpty(MarketStatus) && 
                    (MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtcOrder)))
                {
                    return MarketStatus;
                }

                return !string.IsNullOrEmpty(SellPrice1) && !SellPrice1.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";
            }
        }

        /// <summary>
        /// Levels 2 and 3 never show the status, so a zero price there reads as "0" whatever
        /// MarketStatus holds.
        /// </summary>
        public string SellPrice2ValueStr => !string.IsNullOrEmpty(SellPrice2) && !SellPrice2.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string SellPrice3ValueStr => !string.IsNullOrEmpty(SellPrice3) && !SellPrice3.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// Same as SellPrice1ValueStr, but it is blank instead of "0" when there is no price.
        /// </summary>
        public string SellPrice1ValueStrWatchlist
        {
            get
            {
                if (NumberHelpers.ConvertToDouble(SellPrice1) == 0 && NumberHelpers.ConvertToDouble(SellQty1) > 0 && !string.IsNullOrEmpty(MarketStatus) && 
                    (MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtcOrder)))
                {
                    return MarketStatus;
                }

                // With no status match, a zero or empty price is blank here. For example,
                // SellPrice1 "0" with SellQty1 "0" gives an empty string, where SellPrice1ValueStr
                // gives "0".
                return !string.IsNullOrEmpty(SellPrice1) && !SellPrice1.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";
            }
        }

        public string SellPrice2ValueStrWatchlist => !string.IsNullOrEmpty(SellPrice2) && !SellPrice2.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string SellPrice3ValueStrWatchlist => !string.IsNullOrEmpty(SellPrice3) && !SellPrice3.Equals("0") ? NumberHelpers.ConvertToDouble(SellPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// Mirrors SellPrice1ValueStr for the best bid.
        /// </summary>
        public string BuyPrice1ValueStr 
        { 
            get 
            {
                // The quantity test is strict. During a session status, a zero bid with zero
                // quantity shows "0" rather than the status.
                if (NumberHelpers.ConvertToDouble(BuyPrice1) == 0 && NumberHelpers.ConvertToDouble(BuyQty1) > 0 && !string.IsNullOrEmpty(MarketStatus) &&
                    (MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtcOrder)))
                {
                    return MarketStatus;
                }

                return !string.IsNullOrEmpty(BuyPrice1) && !BuyPrice1.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0"; 
            }
        }

        /// <summary>
        /// Plain number text for the level 2 bid. There is no status swap, and empty or zero input
        /// gives "0".
        /// </summary>
        public string BuyPrice2ValueStr => !string.IsNullOrEmpty(BuyPrice2) && !BuyPrice2.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string BuyPrice3ValueStr => !string.IsNullOrEmpty(BuyPrice3) && !BuyPrice3.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// Watchlist counterpart of BuyPrice1ValueStr. The status rule is the same, and it shows
        /// blank instead of "0" when there is no price.
        /// </summary>
        public string BuyPrice1ValueStrWatchlist
        {
            get
            {
                if (NumberHelpers.ConvertToDouble(BuyPrice1) == 0 && NumberHelpers.ConvertToDouble(BuyQty1) > 0 && !string.IsNullOrEmpty(MarketStatus) &&
                    (MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtoOrder) || MarketStatus.ToUpper().Equals(AppConstants.TradingConstants.AtcOrder)))
                {
                    return MarketStatus;
                }

                return !string.IsNullOrEmpty(BuyPrice1) && !BuyPrice1.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice1).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";
            }
        }

        public string BuyPrice2ValueStrWatchlist => !string.IsNullOrEmpty(BuyPrice2) && !BuyPrice2.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice2).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string BuyPrice3ValueStrWatchlist => !string.IsNullOrEmpty(BuyPrice3) && !BuyPrice3.Equals("0") ? NumberHelpers.ConvertToDouble(BuyPrice3).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// This reads the HighestPrice getter, which already maps empty to "0", so the "0" result
        /// here covers both an empty and a zero high.
        /// </summary>
        public string HighestPriceValueStr => !string.IsNullOrEmpty(HighestPrice) && !HighestPrice.Equals("0") ? NumberHelpers.ConvertToDouble(HighestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// For the same reason, the watchlist form is blank for both an empty and a zero high.
        /// </summary>
        public string HighestPriceValueStrWatchlist => !string.IsNullOrEmpty(HighestPrice) && !HighestPrice.Equals("0") ? NumberHelpers.ConvertToDouble(HighestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string LowestPriceValueStr => !string.IsNullOrEmpty(LowestPrice) && !LowestPrice.Equals("0") ? NumberHelpers.ConvertToDouble(LowestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string LowestPriceValueStrWatchlist => !string.IsNullOrEmpty(LowestPrice) && !LowestPrice.Equals("0") ? NumberHelpers.ConvertToDouble(LowestPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string OpenPriceValueStr => !string.IsNullOrEmpty(OpenPrice) && !OpenPrice.Equals("0") ? NumberHelpers.ConvertToDouble(OpenPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string OpenPriceValueStrWatchlist => !string.IsNullOrEmpty(OpenPrice) && !OpenPrice.Equals("0") ? NumberHelpers.ConvertToDouble(OpenPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// Formats MatchPrice a second time after its own getter has already formatted it, so the
        /// result matches that getter for plain inputs.
        /// </summary>
        public string MatchPriceValueStr => !string.IsNullOrEmpty(MatchPrice) && !MatchPrice.Equals("0") ? NumberHelpers.ConvertToDouble(MatchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        /// <summary>
        /// Unlike the other non-watchlist strings, the match quantity is blank, not "0", when it is
        /// missing or zero.
        /// </summary>
        public string MatchQtyValueStr => !string.IsNullOrEmpty(MatchQty) && !MatchQty.Equals("0") ? NumberHelpers.ConvertToDouble(MatchQty).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// The MatchPrice getter returns "0" for empty input, so this watchlist string is blank in
        /// that case as well as for a zero price.
        /// </summary>
        public string MatchPriceValueStrWatchlist => !string.IsNullOrEmpty(MatchPrice) && !MatchPrice.Equals("0") ? NumberHelpers.ConvertToDouble(MatchPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// The formatting is the same as for the other quantities. For example, "12000" gives
        /// "12,000", and an empty total shows "0" through the TotalQuantity fallback.
        /// </summary>
        public string TotalQuantityValueStr => !string.IsNullOrEmpty(TotalQuantity) && !TotalQuantity.Equals("0") ? NumberHelpers.ConvertToDouble(TotalQuantity).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string TotalQuantityValueStrWatchlist => !string.IsNullOrEmpty(TotalQuantity) && !TotalQuantity.Equals("0") ? NumberHelpers.ConvertToDouble(TotalQuantity).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// Reference, ceiling and floor show blank, not "0", when missing, in both views.
        /// </summary>
        public string RefPriceValueStr => !string.IsNullOrEmpty(RefPrice) && !RefPrice.Equals("0") ? NumberHelpers.ConvertToDouble(RefPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// The ceiling is blank when missing. CeilingPrice returns the raw field, so there is no
        /// "0" fallback before this check.
        /// </summary>
        public string CeilingPriceValueStr => !string.IsNullOrEmpty(CeilingPrice) && !CeilingPrice.Equals("0") ? NumberHelpers.ConvertToDouble(CeilingPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string FloorPriceValueStr => !string.IsNullOrEmpty(FloorPrice) && !FloorPrice.Equals("0") ? NumberHelpers.ConvertToDouble(FloorPrice).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// OpenInterest maps empty to "0" first, so this string shows "0" for both empty and zero
        /// input.
        /// </summary>
        public string OpenInterestValueStr => !string.IsNullOrEmpty(OpenInterest) && !OpenInterest.Equals("0") ? NumberHelpers.ConvertToDouble(OpenInterest).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "0";

        public string OpenInterestValueStrWatchlist => !string.IsNullOrEmpty(OpenInterest) && !OpenInterest.Equals("0") ? NumberHelpers.ConvertToDouble(OpenInterest).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// Foreign buy and sell volumes are blank when missing in every view, since each has only
        /// this one formatted string.
        /// </summary>
        public string ForeignBuyValueStr => !string.IsNullOrEmpty(ForeignBuy) && !ForeignBuy.Equals("0") ? NumberHelpers.ConvertToDouble(ForeignBuy).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        public string ForeignSellValueStr => !string.IsNullOrEmpty(ForeignSell) && !ForeignSell.Equals("0") ? NumberHelpers.ConvertToDouble(ForeignSell).ToString("N1", AppSettings.EnglishCultureInfo).Replace(".0", "") : "";

        /// <summary>
        /// Chooses the arrow from the sign of ChangePrice and sets ColorIcon as a side effect.
        /// ColorIcon therefore changes only when a binding reads this property.
        /// </summary>
        public string StockIcon
        {
            get
            {
                try
                {
                    if (ChangePrice == null)
                    {
                        return "■";
                    }    
                    // The sign is tested on the converted change. For example, "-0.5" gives the
                    // down arrow and the down colour, and "0.5" gives the up arrow and the up
                    // colour.
                    if (NumberHelpers.ConvertToDouble(ChangePrice) < 0)
                    {
                        ColorIcon = AppConstants.ColorConstants.ColorPriceDown;
                        return "▼";
                    }
                    else if (NumberHelpers.ConvertToDouble(ChangePrice) > 0)
                    {
                        ColorIcon = AppConstants.ColorConstants.ColorPriceUp;
                        return "▲";
                    }
                    // Zero change gives the square with the reference colour.
                    ColorIcon = AppConstants.ColorConstants.ColorRefPrice;
                    return "■";
                }
                catch (Exception ex)
                {
                    // Any exception during conversion is reported through CrashesHelper. The row
                    // falls back to the neutral square and the reference colour, so the binding
                    // still gets a value.
                    CrashesHelper.TrackError(ex);
                    ColorIcon = AppConstants.ColorConstants.ColorRefPrice;
                    return "■";
                }
            }
        }

        /// <summary>
        /// Reads the raw place value with double.Parse in the current culture. Unparseable text
        /// lands in the catch block and shows the square.
        /// </summary>
        public string StockIconPlace
        {
            get
            {
                try
                {
                    // Null is checked before parsing because double.Parse throws on null. This
                    // keeps the common empty case out of the error report in the catch block.
                    if (_changePricePlace == null)
                    {
                        return "■";
                    }
                    else if (double.Parse(_changePricePlace) < 0)
                    {
                        return "▼";
                    }
                    else if (double.Parse(_changePricePlace) > 0)
                    {
                        return "▲";
                    }
                    // A parsed zero gives the square. Unlike StockIcon, this getter sets no
                    // colour, so ColorIcon is left unchanged.
                    return "■";
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                    return "■";
                }
            }
        }

        /// <summary>
        /// Bound colour for the StockIcon arrow. It is written only by the StockIcon getter.
        /// </summary>
        private Color _colorItem;
        public Color ColorIcon
        {
            get => _colorItem;
            // SetProperty raises a change only when the colour differs, so repeated reads of
            // StockIcon with the same sign cause no extra notification.
            set => SetProperty(ref _colorItem, value);
        }

        /// <summary>
        /// Same rules as OpenColor but with the non-watchlist palette. It reads the raw field,
        /// unlike OpenColorPlace.
        /// </summary>
        public Color OpenColorStockDetail
        {
            get
            {
                if (string.IsNullOrEmpty(_openPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var openPrice = NumberHelpers.ConvertToDouble(_openPrice);

                // For example, with reference 10, ceiling 11 and floor 9, an open of 0 takes the
                // reference colour, 9.8 the down colour, and 11 the ceiling colour.
                if (openPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (openPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (openPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (openPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Stock detail colour for the highest price. It follows the OpenColorStockDetail rules.
        /// </summary>
        public Color HighestPriceStockDetail
        {
            get
            {
                if (string.IsNullOrEmpty(_highestPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var highestPrice = NumberHelpers.ConvertToDouble(_highestPrice);

                if (highestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                // For example, with ceiling 11 and reference 10, a high of 11 takes the ceiling
                // colour rather than the up colour, because the equality tests come first.
                if (highestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (highestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                if (highestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (highestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }

        /// <summary>
        /// Stock detail colour for the lowest price. It follows the OpenColorStockDetail rules.
        /// </summary>
        public Color LowestColorStockDetail
        {
            get
            {
                if (string.IsNullOrEmpty(_lowestPrice))
                {
                    return AppConstants.ColorConstants.ColorBlack;
                }

                var lowestPrice = NumberHelpers.ConvertToDouble(_lowestPrice);

                if (lowestPrice == 0)
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(CeilingPrice))
                {
                    return AppConstants.ColorConstants.ColorCeilPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorRefPrice;
                }

                if (lowestPrice == NumberHelpers.ConvertToDouble(FloorPrice))
                {
                    return AppConstants.ColorConstants.ColorFloorPrice;
                }

                // Reached only after the three equality tests fail. For example, with reference 10
                // and floor 9, a low of 9.5 is below the reference and takes the down colour.
                if (lowestPrice > NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceUp;
                }

                if (lowestPrice < NumberHelpers.ConvertToDouble(RefPrice))
                {
                    return AppConstants.ColorConstants.ColorPriceDown;
                }

                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }
    }
}
