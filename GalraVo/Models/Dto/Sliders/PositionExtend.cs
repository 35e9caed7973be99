using Prism.Mvvm;

namespace GalraVo.Models.Dto.Sliders
{
    /// <summary>
    /// A close-position order row: the opposite side of an open position, its price and the
    /// result of sending it.
    /// </summary>
    public class PositionExtend : BindableBase
    {
        private string _price;
        private string _notification;
        private long _errorCode;

        public string Symbol { get; set; }
        public bool IsBuy { get; set; }
        public string Quantity { get; set; }

        /// <summary>
        /// The price type sent with the order (from the session state), not a number.
        /// </summary>
        public string Price { get => _price; set => SetProperty(ref _price, value); }
        public string Notification { get => _notification; set => SetProperty(ref _notification, value); }

        /// <summary>
        /// Gateway result code of the send; 0 means accepted.
        /// </summary>
        public long ErrorCode { get => _errorCode; set => SetProperty(ref _errorCode, value); }
    }
}
