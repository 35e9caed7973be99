using Xamarin.Forms;

namespace GalraVo.Configurations
{
    public static partial class AppConstants
    {
        /// <summary>
        /// The colours the static constructor sets.
        /// </summary>
        public partial class ColorConstants
        {
            public static Color ColorFENNEVOGreen { get; }
            public static Color ColorFENNEVOToolbarGreen { get; }
            public static Color ColorFENNEVOSellRed { get; }
            public static Color ColorFENNEVOBuyGreen { get; }
            public static Color ColorFENNEVOOrange { get; }
            public static Color ColorFENNEVOBlue { get; }
            public static Color ColorFENNEVOLightGray { get; }
            public static Color ColorGray { get; }
            public static Color ColorBlack { get; }
            public static Color ColorWhite { get; }
            public static Color ColorBackgroudLightGray { get; }
            public static Color ColorTextBlackGray { get; }
            public static Color ColorFENNEVOBuyGreenBG { get; }
            public static Color ColorFENNEVOSellRedBG { get; }
            public static Color ColorFlickering { get; }
            public static Color ColorCeilPrice { get; }
            public static Color ColorRefPrice { get; }
            public static Color ColorFloorPrice { get; }
            public static Color ColorPriceUp { get; }
            public static Color ColorPriceDown { get; }
            public static Color ColorPriceUnchanged { get; }
            public static Color ColorWatchlistCeil { get; }
            public static Color ColorWatchlistRef { get; }
            public static Color ColorWatchlistFloor { get; }
            public static Color ColorWatchlistUp { get; }
            public static Color ColorWatchlistUpStockCode { get; }
            public static Color ColorWatchlistDown { get; }
            public static Color ColorWatchlistHeader { get; }
            public static Color ColorWatchlistHeader1 { get; }
            public static Color ColorWatchlistBg { get; }
            public static Color ColorWatchlistBg1 { get; }
            public static Color ColorWatchlistBgChange { get; }
            public static Color ColorSelectedPriceType { get; }
        }
    }
}
